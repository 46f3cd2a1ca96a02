/*
 * Shows a hidden message when a level completes. Awake hides it, and while the component is
 * enabled a coroutine registered for Level.EventComplete waits `delay` seconds, activates the
 * message, runs its TextRevealEffect over 0.5 s, then waits 1.5 s more.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class AllShapesBurned : MonoBehaviour
{

    public GameObject message;
    public float delay = 0.5f;
    public float duration = 1.0f;

    private void Awake()
    {
        message.SetActive(false);
    }
    private void OnEnable()
    {
        DalEvent<Level.EventComplete>.RegisterCoroutine(OnLevelComplete);
    }

    private void OnDisable()
    {
        DalEvent<Level.EventComplete>.UnregisterCoroutine(OnLevelComplete);
    }

    IEnumerator OnLevelComplete()
    {
        yield return new WaitForSeconds(delay);
        message.SetActive(true);
        var revealEffect = message.GetComponent<TextRevealEffect>();
        yield return revealEffect.Reveal(0.5f);
        yield return new WaitForSeconds(1.5f);
    }
}
