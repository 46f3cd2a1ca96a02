using System;
using System.Collections;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Frame loops to yield on. The callbacks return false to end the loop early.
    /// </summary>
    public static class DalCoroutines
    {
        /// <summary>
        /// Calls animate with normalized time from 0 this frame up to exactly 1 on the last frame,
        /// in scaled time. A duration of 0 or less calls it once with 1.
        /// </summary>
        public static IEnumerator PlayAnimationLoop(float duration, Func<float, bool> animate)
        {
            float timer = 0;
            while (true)
            {
                float nTime = duration > 0 ? Mathf.Clamp01(timer / duration) : 1;
                if (!animate(nTime) || nTime >= 1)
                    yield break;
                yield return null;
                timer += Time.deltaTime;
            }
        }

        /// <summary>
        /// Loops forever with normalized time 0..1 per period of duration; counter is the number
        /// of finished periods.
        /// </summary>
        public static IEnumerator PlayAnimationLoopRepeat(float duration, Func<float, int, bool> animate)
        {
            float timer = 0;
            int counter = 0;
            while (true)
            {
                while (timer >= duration && duration > 0)
                {
                    timer -= duration;
                    counter++;
                }
                if (!animate(duration > 0 ? timer / duration : 0, counter))
                    yield break;
                yield return null;
                timer += Time.deltaTime;
            }
        }

        /// <summary>
        /// Calls update every frame while the owner is alive and update returns true.
        /// </summary>
        public static IEnumerator PlayUpdateLoop(MonoBehaviour owner, Func<bool> update)
        {
            while (owner != null && update())
                yield return null;
        }

        /// <summary>
        /// Waits in fixed steps until duration has passed in fixed time.
        /// </summary>
        public static IEnumerator WaitFixed(float duration)
        {
            var wait = new WaitForFixedUpdate();
            for (float timer = 0; timer < duration; timer += Time.fixedDeltaTime)
                yield return wait;
        }
    }
}
