/*
 * Waits for the first explosion, then shows a message and slows time to a quarter of normal speed
 * while the message reveals. Once no explosions remain, it hides the message and restores normal
 * time. OnDestroy also restores the time scale, so destroying the object mid-sequence does not
 * leave the game slowed.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class FireCanSpread : MonoBehaviour
{
    public GameObject message;

    void Awake()
    {
        message.SetActive(false);
    }

    IEnumerator Start()
    {
        while (Explosion.NumberOfExplotion == 0)
            yield return null;

        message.SetActive(true);

        Time.timeScale = 0.25f;

        var revealEffect = message.GetComponent<TextRevealEffect>();
        yield return revealEffect.Reveal(0.5f);

        while (Explosion.NumberOfExplotion != 0)
            yield return null;

        yield return revealEffect.Hide(0.25f);

        Time.timeScale = 1.0f;
    }

    void OnDestroy()
    {
        Time.timeScale = 1.0f;
    }
}
