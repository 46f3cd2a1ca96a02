using System.Collections;
using Pelnelin;
using UnityEngine;

/// <summary>
/// Slides the canvas's children one canvas width with every transition: out of view with the
/// outgoing event, in from the other side with the incoming one. LeftToRight moves them left.
/// </summary>
public class SlideCanvas : MonoBehaviour
{
    public bool Sliding { get; private set; }

    void OnEnable()
    {
        CustomSceneManager.TransitionOutEvent.Register(OnTransitionStart);
        CustomSceneManager.TransitionInEvent.Register(OnTransitionStart);
        CustomSceneManager.TransitionOutEvent.RegisterCoroutine(OnTransitionOut);
        CustomSceneManager.TransitionInEvent.RegisterCoroutine(OnTransitionIn);
    }

    void OnDisable()
    {
        CustomSceneManager.TransitionOutEvent.Unregister(OnTransitionStart);
        CustomSceneManager.TransitionInEvent.Unregister(OnTransitionStart);
        CustomSceneManager.TransitionOutEvent.UnregisterCoroutine(OnTransitionOut);
        CustomSceneManager.TransitionInEvent.UnregisterCoroutine(OnTransitionIn);
    }

    /// <summary>
    /// Plain handlers run before any coroutine handler, so Sliding is already set when other
    /// handlers start waiting on it.
    /// </summary>
    void OnTransitionStart(TransitionInfo info)
    {
        Sliding = true;
    }

    IEnumerator OnTransitionOut(TransitionInfo info)
    {
        return Slide(info, false);
    }

    IEnumerator OnTransitionIn(TransitionInfo info)
    {
        return Slide(info, true);
    }

    /// <summary>
    /// Waits one frame so the other handlers have placed their content, then moves every child
    /// by the change of the offset each frame, leaving positions they set themselves in place.
    /// </summary>
    IEnumerator Slide(TransitionInfo info, bool slideIn)
    {
        yield return null;

        float width = ((RectTransform)transform).rect.width;
        float side = info.direction == TransitionInfo.Direction.LeftToRight ? -width : width;
        float from = slideIn ? -side : 0;
        float to = slideIn ? 0 : side;
        float applied = 0;

        yield return DalCoroutines.PlayAnimationLoop(info.duration, nTime =>
        {
            if (this == null)
                return false;
            float offset = Mathf.Lerp(from, to, DalEasing.SmoothStart2Stop2(nTime));
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).localPosition += Vector3.right * (offset - applied);
            applied = offset;
            return true;
        });

        if (this != null)
            Sliding = false;
    }
}
