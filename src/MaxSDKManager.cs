using System;
using Pelnelin;
using UnityEngine;

/// <summary>
/// Ads through the project's editor ad manager, which shows the FakeInter, FakeBanner and
/// FakeRewarded prefabs from Resources. An ad is ready when none of its kind is showing. The
/// banner shows on start unless ads are removed.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false)]
public class MaxSDKManager : UnitySingleton<MaxSDKManager>
{
    readonly DalEditorAdsManager ads = new DalEditorAdsManager();

    protected override void OnAwake()
    {
        ShowBanner();
    }

    public bool IsInterReady()
    {
        return !ads.IsInterstitialShowing();
    }

    public void ShowInter()
    {
        if (TornevelData.AdsRemoved || !IsInterReady())
            return;
        ads.ShowInterstitial();
    }

    void ShowBanner()
    {
        if (!TornevelData.AdsRemoved)
            ads.ShowBanner();
    }

    public void HideBanner()
    {
        ads.HideBanner();
    }

    public bool IsRewardedReady()
    {
        return !ads.IsRewardedShowing();
    }

    /// <summary>
    /// Calls back true when the ad was watched to the end, false when it was closed or none was
    /// ready.
    /// </summary>
    public void ShowRewarded(Action<bool> callback)
    {
        if (!IsRewardedReady())
        {
            callback(false);
            return;
        }
        ads.ShowRewarded(watched => callback(watched));
    }
}
