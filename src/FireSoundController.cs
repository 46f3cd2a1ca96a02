/*
 * Plays the fire sound while the default shape group has burning points and the game is not
 * paused, and fades it out otherwise. Update starts a single fade coroutine when burning stops or
 * the game pauses, and it cancels that fade and restores the original volume as soon as burning
 * resumes.
 */
using System.Collections;
using UnityEngine;

public class FireSoundController : MonoBehaviour
{
    public AudioSource audioSource;
    Coroutine stop = null;
    ShapeGroup shapeGroup;
    /// <summary>
    /// Captured in Awake so that a cancelled fade can be undone by resetting to this volume.
    /// </summary>
    float initVolume = -1;

    void Awake()
    {
        initVolume = audioSource.volume;
    }

    void Start()
    {
        shapeGroup = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default, false);
    }

    void Update()
    {
        bool naturallyBurning = shapeGroup.GetNumberOfBurningPoints() > 0;

        if (naturallyBurning && !GameState.Paused)
        {
            audioSource.volume = initVolume;

            if (TornevelData.SoundOn && !audioSource.isPlaying)
                audioSource.Play();
        }

        // The null check keeps at most one fade running at a time.
        if ((!naturallyBurning || GameState.Paused) && stop == null && audioSource.isPlaying)
            stop = StartCoroutine(Stop());

        if (naturallyBurning && !GameState.Paused && stop != null)
        {
            StopCoroutine(stop);
            stop = null;
        }
    }

    IEnumerator Stop()
    {
        while (audioSource.isPlaying)
        {
            // The volume drops by 2 per second, so a fade from 1.0 takes about half a second; the
            // source is stopped once the next step would go below zero.
            float volume = audioSource.volume - Time.deltaTime * 2;
            if (volume < 0)
                audioSource.Stop();
            else
                audioSource.volume = volume;

            yield return null;
        }
    }
}
