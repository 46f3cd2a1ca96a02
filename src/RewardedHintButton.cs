using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint menu button: a rewarded ad watched to the end gives one hint, saves it, raises
/// RewardedHint and starts the timer HintHighlight reads. A closed ad gives nothing.
/// </summary>
public class RewardedHintButton : MonoBehaviour
{
    public const string RewardedTimerKey = "RewardedTimerKey";
    const int RewardedTimerHours = 1;

    public static event Action RewardedHint;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked()
    {
        if (!MaxSDKManager.Instance.IsRewardedReady())
            return;

        AnalyticsWrapper.SendRewardedStart("RewardedHintButton");
        FirebaseSDKManager.EventRewardedHint();
        MaxSDKManager.Instance.ShowRewarded(OnRewarded);
    }

    static void OnRewarded(bool watched)
    {
        if (!watched)
            return;

        TornevelData.NumberOfHints += 1;
        // SetupTimer saves the new hint count together with the timer.
        DalTimer.SetupTimer(RewardedTimerKey, DateTime.Now.AddHours(RewardedTimerHours));
        AnalyticsWrapper.SendRewardedEnd("RewardedHintButton");
        if (RewardedHint != null)
            RewardedHint();
    }
}
