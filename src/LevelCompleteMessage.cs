/*
 * On level completion, shows a message prefab after delay seconds and destroys it duration seconds
 * later, with defaults of 0.5 and 1. The handler is registered as a coroutine.
 */
using System.Collections;
using UnityEngine;
using Pelnelin;

public class LevelCompleteMessage : MonoBehaviour
{
    public GameObject messagePrefab;    
    public float delay = 0.5f;
    public float duration = 1f;

    private void OnEnable()
    {
        DalEvent<Level.EventComplete>.RegisterCoroutine(OnLevelComplete);
    }

    private void OnDisable()
    {
        DalEvent<Level.EventComplete>.UnregisterCoroutine(OnLevelComplete);
    }

    private IEnumerator OnLevelComplete()
    {
        yield return new WaitForSeconds(delay); 
        var message = Instantiate(messagePrefab);
        yield return new WaitForSeconds(duration);
        Destroy(message);
    }
}
