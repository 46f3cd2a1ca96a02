/*
 * Scales a transform uniformly in two equal-length legs, start to mid and then mid to end, using
 * one easing curve for both, then invokes the optional callback.
 */
using System;
using System.Collections;
using Pelnelin;
using UnityEngine;

public static class DalTween
{
    public static IEnumerator Scale(Transform transform, float duration, float startVal, float midValue, float endValue,Action onComplete = null, DalEasing.Function easingFunc = null)
    {
        // With no curve given, SmoothStart2 is used, so each leg starts slowly.
        if (easingFunc == null)
            easingFunc = DalEasing.SmoothStart2;

        yield return DalCoroutines.PlayAnimationLoop(duration / 2, (nTime) =>
        {
            // LerpUnclamped lets eased values beyond 0 to 1 overshoot instead of clamping.
            float scaleVal = Mathf.LerpUnclamped(startVal, midValue, easingFunc(nTime));
            transform.localScale = Vector3.one * scaleVal;
            return true;
        });
        yield return DalCoroutines.PlayAnimationLoop(duration / 2, (nTime) =>
        {
            float scaleVal = Mathf.LerpUnclamped(midValue, endValue, easingFunc(nTime));
            transform.localScale = Vector3.one * scaleVal;
            return true;
        });

        onComplete?.Invoke();
    }
}
