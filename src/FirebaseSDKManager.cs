/*
 * Sends gameplay, ad, purchase and onboarding funnel events to Firebase Analytics through static
 * methods that read flags on the singleton instance. OnAwake starts an asynchronous dependency
 * check whose continuation sets firebaseReady. Every event method reads that flag first, so events
 * raised before the check succeeds, or after it fails, are dropped rather than queued. Most
 * methods attach the current pack and level, read from CustomSceneManager at call time. The funnel
 * methods also need funnelActive, which only FirstOpen sets, so later funnel steps log nothing
 * unless FirstOpen ran after Firebase became ready.
 */
using System;
using Pelnelin;
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false, "")]
public class FirebaseSDKManager : UnitySingleton<FirebaseSDKManager>
{
    /// <summary>
    /// Only the dependency-check continuation sets this. It stays false if the check reports any
    /// status other than Available, leaving every event method a no-op for the life of the
    /// instance.
    /// </summary>
    private bool firebaseReady;
    /// <summary>
    /// Starts false for each new instance; only FirstOpen turns it on, and nothing here turns it
    /// off again.
    /// </summary>
    private bool funnelActive;

    /// <summary>
    /// These strings are the parameter names that reach Firebase, so changing a string changes the
    /// reported key, while renaming a constant does not; note that ParameterValue sends "Value".
    /// </summary>
    const string ParameterLevelName = "ParameterLevelName";
    const string ParameterLevel = "ParameterLevel";
    const string ParameterValue = "Value";
    const string ParameterLevelAction = "ParameterLevelAction";
    const string ParameterItemName = "ParameterItemName";
    const string ParameterAdType = "ParameterAdType";
    const string ParameterItemId = "ParameterItemId";
    const string ParameterCurrency = "ParameterCurrency";
    const string ParameterPrice = "ParameterPrice";
    const string ParameterPlace = "ParameterPlace";

    protected override void OnAwake()
    {
        // The check is asynchronous, so OnAwake returns before firebaseReady can be true, and
        // events fired before the continuation runs are skipped.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            // Reading Result here does not block, because ContinueWith runs only after the task
            // has finished.
            var dependencyStatus = task.Result;

            if (dependencyStatus == DependencyStatus.Available)
            {
                firebaseReady = true;
            }
            else
            {
                // On failure the code only logs an error; firebaseReady stays false, so no later
                // event reaches Firebase.
                Debug.LogError(String.Format(
                    "FIREBASE Could not resolve all Firebase dependencies: {0}",
                    dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    #region Level design

    //when a level is completed
    public static void EventLevelComplete(float duration)
    {
        // Pack and level are read when this is called, so if the scene manager has already moved
        // on they describe the next level, not the completed one.
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterLevelAction, "Level_PlayTime"),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
            new Parameter(ParameterValue, duration)
        };
        // The Level_PlayTime action labels what Value holds; duration is passed through unchanged,
        // in whatever unit the caller measures it.
        FirebaseAnalytics.LogEvent("EventLevelDesign", parameters);
    }

    //when a new level is loaded
    public static void EventLevelStart()
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
        };
        FirebaseAnalytics.LogEvent("EventLevelStart", parameters);
    }

    #endregion


    #region virtual currency

    //when hint is spend
    public static void EventSpendHint(string whereActionTakePlace)
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterPlace, whereActionTakePlace),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
            new Parameter(ParameterItemName, "Sink_Hint"),
            new Parameter(ParameterValue, 1),
        };
        // Value is fixed at 1, so each call records one hint spent; whereActionTakePlace is sent
        // unchanged as the place.
        FirebaseAnalytics.LogEvent("EventSpendVirtualCurrency", parameters);
    }

    #endregion


    #region monetization

    /// <summary>
    /// Logs the same EventMonetization event name as the two rewarded methods below; only the ad
    /// type string tells the three apart.
    /// </summary>
    public static void EventInter()
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterAdType, "Adsshow"),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
        };
        FirebaseAnalytics.LogEvent("EventMonetization", parameters);
    }

    // when a rewarded is completed and player got hint
    public static void EventRewardedHint()
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterAdType, "RewardedShowPlayonHint"),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
        };
        FirebaseAnalytics.LogEvent("EventMonetization", parameters);
    }

    // when a rewarded is completed and player got theme
    public static void EventRewardedTheme()
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        parameters = new[]
        {
            new Parameter(ParameterAdType, "RewardedTheme"),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
        };
        FirebaseAnalytics.LogEvent("EventMonetization", parameters);
    }

    #endregion


    #region Ecommerce 

    //when a purchase is completed
    public static void EventEcommercePurchase(string productName, ProductMetadata metaData)
    {
        if (!Instance.firebaseReady) return;
        Parameter[] parameters;
        // localizedPrice is cast to double because Firebase Parameter takes double, not decimal;
        // 4.99 is logged as 4.99 beside its ISO currency code, with no conversion between
        // currencies.
        parameters = new[]
        {
            new Parameter(ParameterItemId, productName),
            new Parameter(ParameterCurrency, metaData.isoCurrencyCode),
            new Parameter(ParameterPrice, (double) metaData.localizedPrice),
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
        };
        FirebaseAnalytics.LogEvent("EventEcommercePurchase", parameters);
    }
    #endregion


    #region Special Events

    //current hint balance
    public static void EventHintsBalance()
    {
        if (!Instance.firebaseReady) return;
        // Value is the hint count held by TornevelData at the moment of the call.
        var parameters = new[]
        {
            new Parameter(ParameterLevelName, CustomSceneManager.CurrentPack),
            new Parameter(ParameterLevel, CustomSceneManager.CurrentLevel),
            new Parameter(ParameterValue, TornevelData.NumberOfHints),
        };
        FirebaseAnalytics.LogEvent("EventHintsBalance", parameters);
    }

    #endregion

    #region Funnel events

    /// <summary>
    /// Logs without checking funnelActive and then enables the other funnel methods, so it must run
    /// first; repeated calls log FirstOpen again.
    /// </summary>
    public static void FirstOpen()
    {
        if (!Instance.firebaseReady) return;
        FirebaseAnalytics.LogEvent("FirstOpen");
        Debug.Log("Funnel FirstOpen");
        Instance.funnelActive = true;
    }

    public static void MainMenuPlayButton()
    {
        if (!Instance.firebaseReady) return;
        // The steps from here to ContinueTap2 are not checked against each other's order; each one
        // needs only FirstOpen to have run.
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("MainMenuPlayButton");
        Debug.Log("Funnel MainMenuPlayButton");
    }

    public static void LevelStart1()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("LevelStart1");
        Debug.Log("Funnel LevelStart1");
    }

    public static void BurnTap1()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("BurnTap1");
        Debug.Log("Funnel BurnTap1");
    }

    public static void LevelCompleteScene1()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("LevelCompleteScene1");
        Debug.Log("Funnel LevelCompleteScene1");
    }

    public static void ContinueTap1()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("ContinueTap1");
        Debug.Log("Funnel ContinueTap1");
    }

    public static void LevelStart2()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("LevelStart2");
        Debug.Log("Funnel LevelStart2");
    }

    public static void BurnTap2()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("BurnTap2");
        Debug.Log("Funnel BurnTap2");
    }

    public static void LevelCompleteScene2()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("LevelCompleteScene2");
        Debug.Log("Funnel LevelCompleteScene2");
    }

    public static void ContinueTap2()
    {
        if (!Instance.firebaseReady) return;
        if (!Instance.funnelActive) return;
        FirebaseAnalytics.LogEvent("ContinueTap2");
        Debug.Log("Funnel ContinueTap2");
    }

    #endregion
}
