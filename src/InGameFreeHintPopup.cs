/*
 * Offers a free hint in exchange for an ad during play. A five-second countdown removes the popup
 * if nothing is chosen. The button shows a rewarded ad, or an interstitial when no rewarded ad is
 * ready, then unlocks the current level's hint, saves and records analytics.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;
using System.Collections.Generic;

public class InGameFreeHintPopup : MonoBehaviour
{
    /// <summary>
    /// Set once a hint is granted here; this class never clears it.
    /// </summary>
    public static bool userUsedARewardedGift = false;

    public Button button;
    public Image bar;
    public Image backgroundImage;
    public Text countdownText;

    private void Awake()
    {
        button.onClick.AddListener(OnWatchAdButtonClicked);
        StartCoroutine(Timer());
        backgroundImage.color = DalColor.ChangeAlpha(GameThemeManager.Theme.dailyHintTextColor, 0.6f);
    }

    private IEnumerator Timer()
    {
        float duration = 5; 
        yield return DalCoroutines.PlayAnimationLoop(duration, (nTime) =>
        {
            nTime = 1 - nTime;
            // The remaining seconds are rounded up: a normalized time of 0.3 leaves 3.5 seconds
            // and shows 4.
            countdownText.text = "" + Mathf.CeilToInt(nTime * duration);
            bar.fillAmount = nTime;
            return true;
        });

        GetComponent<Popup>().Remove();

    }

    private void OnWatchAdButtonClicked()
    {
        if (MaxSDKManager.Instance.IsRewardedReady())
        {
            AnalyticsWrapper.SendRewardedStart("InGameFreeHintPopup");
            FirebaseSDKManager.EventRewardedHint();

            MaxSDKManager.Instance.ShowRewarded((watched) =>
            {
                if (watched)
                {
                    RewardedWatched();
                }
                // Guards against the popup having been destroyed while the ad was showing.
                if (this != null)
                {
                    GetComponent<Popup>().Remove();
                }
            });
        }
        else
        {
            if (MaxSDKManager.Instance.IsInterReady())
            {
                MaxSDKManager.Instance.ShowInter();

                AnalyticsWrapper.SendInterstitial();
                FirebaseSDKManager.EventInter();

                // The interstitial path grants the hint as soon as the ad is shown, without a
                // completion callback. If neither ad is ready, the click does nothing.
                RewardedWatched();
            }
        }
    }

    private void RewardedWatched()
    {
        TornevelData.UnlockHint(CustomSceneManager.CurrentPack, CustomSceneManager.CurrentLevel);
        DalEvent<Hint.EventShow>.Fire();
        DalDataManager.Save();

        AnalyticsWrapper.SendRewardedEnd("InGameFreeHintPopup");
        FirebaseSDKManager.EventSpendHint("InGame");

        userUsedARewardedGift = true;
        if (this != null)
        {
            GetComponent<Popup>().Remove();
        }
    }
}
