using UnityEngine;

/// <summary>
/// Tap and explosion sounds, each a short-lived ExplotionSoundEffect instance (prefab at
/// Resources/ExplotionSoundEffect) whose pitch rises with the count since ResetCounter. End
/// sounds play the effect's reversed clip.
/// </summary>
public static class SoundEffectController
{
    static GameObject prefab;

    public static void ResetCounter()
    {
        ExplotionSoundEffect.ResetExplotionCounter();
    }

    public static void TouchSound(Vector2 pos)
    {
        Spawn(pos, false);
    }

    public static void ExpStartSound(Vector2 pos)
    {
        Spawn(pos, false);
    }

    public static void ExpMergeSound(Vector2 pos)
    {
        Spawn(pos, false);
    }

    public static void ExpEndSound(Vector2 pos)
    {
        Spawn(pos, true);
    }

    static void Spawn(Vector2 pos, bool reverse)
    {
        if (!TornevelData.SoundOn)
            return;
        if (prefab == null)
            prefab = Resources.Load<GameObject>("ExplotionSoundEffect");
        var effect = Object.Instantiate(prefab, pos, Quaternion.identity).GetComponent<ExplotionSoundEffect>();
        effect.reverse = reverse;
    }
}
