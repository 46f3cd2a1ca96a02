/*
 * Plays the click sound when a level is selected. It keeps its object alive across the scene
 * change for two seconds so the clip can finish, and it handles only the first selection.
 */
using UnityEngine;
using Pelnelin;

public class LevelButtonSoundEffect : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clickClip;

    private void OnEnable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Register(OnLevelSelected);
    }

    private void OnDisable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Unregister(OnLevelSelected);
    }

    void OnLevelSelected(int lvlNo)
    {
        DontDestroyOnLoad(gameObject);

        DalEvent<LevelButton.EventLevelSelect, int>.Unregister(OnLevelSelected);
        if (TornevelData.SoundOn) audioSource.PlayOneShot(clickClip);

        Destroy(gameObject, 2f);
    }
}
