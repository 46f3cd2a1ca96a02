/*
 * Each public method passes one of the clips set on the Resources prefab to Play with a pitch,
 * which is 1 except for the burn sound. Play relies on the AudioSource cached in OnAwake.
 */
using Pelnelin;
using UnityEngine;

/// <summary>
/// One-shot interface sounds on the prefab's AudioSource; silent while sound is off.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "SoundManager")]
[RequireComponent(typeof(AudioSource))]
public class SoundManager : UnitySingleton<SoundManager>
{
    public AudioClip transitionInClip;
    public AudioClip transitionOutClip;
    public AudioClip burnShortClip;
    public AudioClip successClip;

    AudioSource audioSource;

    protected override void OnAwake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayTransitionIn()
    {
        Play(transitionInClip, 1);
    }

    public void PlayTransitionOut()
    {
        Play(transitionOutClip, 1);
    }

    public void PlayBurnShort(float pitch)
    {
        Play(burnShortClip, pitch);
    }

    public void PlaySuccess()
    {
        Play(successClip, 1);
    }

    void Play(AudioClip clip, float pitch)
    {
        if (!TornevelData.SoundOn)
            return;
        // Pitch belongs to the shared source, so setting it also retunes any one-shot still
        // playing from it.
        audioSource.pitch = pitch;
        audioSource.PlayOneShot(clip);
    }
}
