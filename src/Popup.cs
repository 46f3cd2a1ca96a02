using System;
using System.Collections;
using Pelnelin;
using UnityEngine;

/// <summary>
/// A popup that closes by shrinking its content, then destroys itself.
/// </summary>
public class Popup : MonoBehaviour
{
    const float CloseDuration = 0.2f;
    bool removing;

    /// <summary>
    /// onRemoved runs once the close has played and the popup is destroyed. Later calls while it
    /// closes are ignored.
    /// </summary>
    public void Remove(Action onRemoved = null)
    {
        if (removing)
            return;
        removing = true;
        StartCoroutine(Close(onRemoved));
    }

    IEnumerator Close(Action onRemoved)
    {
        var scales = new Vector3[transform.childCount];
        for (int i = 0; i < scales.Length; i++)
            scales[i] = transform.GetChild(i).localScale;

        yield return DalCoroutines.PlayAnimationLoop(CloseDuration, nTime =>
        {
            for (int i = 0; i < scales.Length; i++)
                transform.GetChild(i).localScale = scales[i] * (1 - DalEasing.SmoothStart2(nTime));
            return true;
        });

        Destroy(gameObject);
        if (onRemoved != null)
            onRemoved();
    }
}
