using UnityEngine;

/// <summary>
/// Scales its transform once from start to end along a curve, in fixed steps, then switches off.
/// </summary>
public class OneTimeScaleMovement : MonoBehaviour
{
    Vector3 start;
    Vector3 end;
    AnimationCurve curve;
    float duration;
    float timer;

    public void Setup(Vector3 start, Vector3 end, AnimationCurve curve, float duration)
    {
        this.start = start;
        this.end = end;
        this.curve = curve;
        this.duration = duration;
        timer = 0;
        transform.localScale = start;
        enabled = true;
    }

    void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        float t = Mathf.Clamp01(timer / duration);
        transform.localScale = Vector3.LerpUnclamped(start, end, curve.Evaluate(t));
        if (t >= 1)
            enabled = false;
    }
}
