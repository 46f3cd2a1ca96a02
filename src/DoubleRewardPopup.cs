/*
 * Shows a rewarded ad when its button is pressed and reports the outcome through the Rewarded
 * event when the popup is destroyed. OnReward records whether the ad finished and then destroys
 * the object, so the event is raised from OnDestroy. If the popup is destroyed without an ad
 * result, result stays 0 and the event reports false.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardPopup : MonoBehaviour
{
    public Button doubleRewardButton;
    public event System.Action<bool> Rewarded;
    /// <summary>
    /// Only assigned here, so OnDestroy raises Rewarded on every destruction.
    /// </summary>
    bool playerClosed = true;

    int result = 0;

    const int ResultCompleted = 1;
    const int ResultIncomplete = 2;

    void Awake()
    {
        doubleRewardButton.onClick.AddListener(() =>
        {
            MaxSDKManager.Instance.ShowRewarded(OnReward);
        });
    }

    void OnReward(bool finished)
    {
        if (finished)
            result = ResultCompleted;
        else
            result = ResultIncomplete;
        Destroy(gameObject);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (playerClosed)
        {
            Debug.Log("OnDestroy");
            if (Rewarded != null)
                Rewarded(result == ResultCompleted);
        }
    }
}
