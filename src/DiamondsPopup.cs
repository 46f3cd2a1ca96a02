/*
 * Plays a reward sequence as a coroutine. The level-complete text scales in with an overshoot,
 * then its diamonds pop in, and each step has a success sound. When a chapter was also completed,
 * the level text and diamonds shrink away and the chapter text and diamonds play the same way.
 * Each helper runs one scale tween per transform and yields until it stops playing. The array
 * variants start one helper per transform inside a WaitAll, so the items animate in parallel and
 * the caller waits for all of them.
 */
using Pelnelin;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class DiamondsPopup : MonoBehaviour
{
    public GameObject levelCompleteContainer;
    public GameObject chapterCompleteContainer;
    public TextMeshProUGUI levelCompletedText;
    public TextMeshProUGUI chapterCompletedText;
    public RectTransform[] levelCompletedDiamonds;
    public RectTransform[] chapterCompletedDiamonds;

    /// <summary>
    /// Must be run as a coroutine; it ends half a second after the last animation, with both
    /// containers still active if the chapter branch ran.
    /// </summary>
    public IEnumerator GiveDiamonds(bool chapterCompleted)
    {
        levelCompleteContainer.SetActive(true);

        SoundManager.Instance.PlaySuccess();
        yield return ShowOutBack(levelCompletedText.rectTransform, 0.3f);

        SoundManager.Instance.PlaySuccess();
        yield return ShowOutBackAll(levelCompletedDiamonds, 0.5f);

        if (chapterCompleted)
        {
            yield return HideAll(levelCompletedDiamonds, 0.25f);
            yield return Hide(levelCompletedText.rectTransform, 0.25f);

            chapterCompleteContainer.SetActive(true);
            SoundManager.Instance.PlaySuccess();
            yield return ShowOutBack(chapterCompletedText.rectTransform, 0.3f);

            SoundManager.Instance.PlaySuccess();
            yield return ShowOutBackAll(chapterCompletedDiamonds, 0.5f);
        }

        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator ShowOutBackAll(RectTransform[] rectTransforms, float duration)
    {
        // Every item is zeroed before any tween is added, so the whole set is hidden together
        // before the first pop-in starts.
        for (int i = 0; i < rectTransforms.Length; i++)
            rectTransforms[i].localScale = Vector3.zero;

        WaitAll waitAll = new WaitAll(this);

        for (int i = 0; i < rectTransforms.Length; i++)
            waitAll.Add(ShowOutBack(rectTransforms[i], duration));

        yield return waitAll;
    }

    IEnumerator ShowOutBack(RectTransform rectTransform, float duration)
    {
        rectTransform.localScale = Vector3.zero;
        var t = rectTransform.DOScale(1.0f, duration).SetEase(Ease.OutBack);
        // Waits on IsPlaying, so a tween that is killed early also ends the wait.
        while (t.IsPlaying())
            yield return null;
    }

    IEnumerator HideAll(RectTransform[] rectTransforms, float duration)
    {
        WaitAll waitAll = new WaitAll(this);

        for (int i = 0; i < rectTransforms.Length; i++)
            waitAll.Add(Hide(rectTransforms[i], duration));

        yield return waitAll;
    }

    IEnumerator Hide(RectTransform rectTransform, float duration)
    {
        // No ease is set here, so the shrink uses the tween's default ease rather than the
        // overshoot used for showing.
        var t = rectTransform.DOScale(0.0f, duration);
        while (t.IsPlaying())
            yield return null;
    }
}
