/*
 * Purchases are passed straight on to GameAnalyticsWrapper.SendPurchaseEvent, while every other
 * method builds an event name and hands it to Send. Names that take an argument join a fixed
 * prefix and the argument with a colon.
 */
using UnityEngine.Purchasing;

/// <summary>
/// The game's analytics calls: purchases go to GameAnalytics as business and resource events,
/// everything else as a design event counted once per call.
/// </summary>
public static class AnalyticsWrapper
{
    static void Send(string eventName)
    {
        // The value 1 goes with every design event, whatever its name.
        GameAnalyticsWrapper.SendDesignEvent(eventName, 1);
    }

    public static void SendPurchaseEvent(string productName, string className, ProductMetadata metaData)
    {
        GameAnalyticsWrapper.SendPurchaseEvent(productName, className, metaData);
    }

    public static void SendInvalidPurchase(string productName)
    {
        // A null productName just gives "InvalidPurchase:", because C# string concatenation treats
        // null as empty.
        Send("InvalidPurchase:" + productName);
    }

    public static void SendShowHintClicked()
    {
        Send("ShowHintClicked");
    }

    public static void SendShowHintUsed()
    {
        Send("ShowHintUsed");
    }

    public static void SendDailyRewardButtonClicked()
    {
        Send("DailyRewardButtonClicked");
    }

    public static void SendDailyReward()
    {
        Send("DailyReward");
    }

    public static void SendShare()
    {
        Send("Share");
    }

    public static void SendThemeMenu(string from)
    {
        Send("ThemeMenu:" + from);
    }

    public static void SendSupportButtonClicked()
    {
        Send("SupportButtonClicked");
    }

    public static void SendDiamondMenuButtonClicked()
    {
        Send("DiamondMenuButtonClicked");
    }

    public static void SendRewardedStart(string placement)
    {
        // Start and end use the same placement suffix, so SendRewardedStart("x") and
        // SendRewardedEnd("x") send "RewardedStart:x" and "RewardedEnd:x".
        Send("RewardedStart:" + placement);
    }

    public static void SendRewardedEnd(string placement)
    {
        Send("RewardedEnd:" + placement);
    }

    public static void SendInterstitial()
    {
        Send("Interstitial");
    }
}
