/*
 * Plays one explosion clip, survives scene loads, and destroys itself after 2 seconds. A static
 * counter raises the pitch by 0.1 for each forward clip played since the last reset, capped at 2.
 * For example, the first clip plays at 1.0 and the eleventh at 2.0, while reversed clips use the
 * current pitch without advancing the counter.
 */
using UnityEngine;

public class ExplotionSoundEffect : MonoBehaviour
{
    public AudioClip explotionClip;
    public AudioClip reversedExplotionClip;

    public bool reverse;
    static int explotionCounter = 0;

    public static void ResetExplotionCounter()
    {
        explotionCounter = 0;
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        
        var audioS = GetComponent<AudioSource>();
        // The pitch is set even when sound is off, but the counter only advances when a clip
        // actually plays.
        audioS.pitch = Mathf.Min(1 + explotionCounter * 0.1f, 2);

        if (TornevelData.SoundOn)
        {
            if (!reverse)
            {
                explotionCounter++;
                audioS.PlayOneShot(explotionClip);
            }
            else
            {
                audioS.PlayOneShot(reversedExplotionClip);
            }
        }

        Destroy(gameObject, 2);
    }
}
