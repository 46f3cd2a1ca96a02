using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the added coroutines side by side and, yielded, waits until all of them have ended. With
/// an owner they run on it; without one each runs on its own hidden object that survives scene
/// loads and is destroyed when its coroutine ends.
/// </summary>
public class WaitAll : CustomYieldInstruction
{
    readonly MonoBehaviour owner;
    int running;

    public WaitAll(MonoBehaviour owner = null)
    {
        this.owner = owner;
    }

    public override bool keepWaiting => running > 0;

    public void Add(IEnumerator routine)
    {
        running++;
        if (owner != null)
        {
            // Started here, so it runs up to its first yield before Add returns.
            owner.StartCoroutine(Track(owner.StartCoroutine(routine)));
        }
        else
        {
            var host = new GameObject("Coroutine " + routine.GetType().Name).AddComponent<Host>();
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            host.Run(routine, () => running--);
        }
    }

    IEnumerator Track(Coroutine coroutine)
    {
        yield return coroutine;
        running--;
    }

    /// <summary>
    /// Counts its coroutine as ended when it ends or when the host is destroyed first.
    /// </summary>
    class Host : MonoBehaviour
    {
        Action onEnd;

        public void Run(IEnumerator routine, Action onEnd)
        {
            this.onEnd = onEnd;
            StartCoroutine(RunRoutine(StartCoroutine(routine)));
        }

        IEnumerator RunRoutine(Coroutine coroutine)
        {
            yield return coroutine;
            End();
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            End();
        }

        void End()
        {
            if (onEnd != null)
                onEnd();
            onEnd = null;
        }
    }
}
