using System.Collections;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the texts and images of a message in or out over a duration of scaled time.
/// </summary>
public class TextRevealEffect : MonoBehaviour
{
    Graphic[] graphics;
    float[] alphas;

    public IEnumerator Reveal(float duration)
    {
        return Fade(0, 1, duration);
    }

    public IEnumerator Hide(float duration)
    {
        return Fade(1, 0, duration);
    }

    /// <summary>
    /// Alphas are scaled from the ones the graphics had when first faded, so a half transparent
    /// text reveals to half transparency.
    /// </summary>
    IEnumerator Fade(float from, float to, float duration)
    {
        if (graphics == null)
        {
            graphics = GetComponentsInChildren<Graphic>(true);
            alphas = new float[graphics.Length];
            for (int i = 0; i < graphics.Length; i++)
                alphas[i] = graphics[i].color.a;
        }

        return DalCoroutines.PlayAnimationLoop(duration, nTime =>
        {
            if (this == null)
                return false;
            for (int i = 0; i < graphics.Length; i++)
                graphics[i].color = graphics[i].color.ChangeAlpha(alphas[i] * Mathf.Lerp(from, to, nTime));
            return true;
        });
    }
}
