/*
 * Reports purchases, diamond spending and level progression to GameAnalytics through stateless
 * static methods. A real-money purchase becomes a business event and, for diamond packs, a
 * matching Source resource event in the Diamond currency, while theme and hint buys are Sink
 * events of that currency.
 */
using GameAnalyticsSDK;
using UnityEngine.Purchasing;

public static class GameAnalyticsWrapper
{
    private const string GaCurrency = "Diamond";
    private const string GaItemTypeDiamondPack = "DiamondPack";
    private const string GaItemTypeTheme = "Theme";
    private const string GaItemTypeHint = "Hint";
    private const string GaItemTypeOthers = "Other";

    public static void SendPurchaseEvent(string productName, string className, ProductMetadata metaData)
    {
        // The cast truncates: 4.99 gives 499 cents, while 0.995 gives 99.5 and then 99.
        int priceInCents = (int) (metaData.localizedPrice * 100);
        // This product grants no diamonds, so the method returns after the business event without
        // a resource event.
        if (productName == "remove_ads")
        {
            GameAnalytics.NewBusinessEvent(metaData.isoCurrencyCode, priceInCents, GaItemTypeOthers, productName,
                className);
            return;
        }

        GameAnalytics.NewBusinessEvent(metaData.isoCurrencyCode, priceInCents, GaItemTypeDiamondPack, productName,
            className);
        // A product name not listed below leaves this at 0, and a Source event of zero diamonds is
        // still sent.
        int diamondCoinsGiven = 0;
        switch (productName)
        {
            case "diamonds_100":
                diamondCoinsGiven = 100;
                break;
            case "diamonds_300":
                diamondCoinsGiven = 300;
                break;
            case "diamonds_750":
                diamondCoinsGiven = 750;
                break;
            case "diamonds_1500":
                diamondCoinsGiven = 1500;
                break;
        }

        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, GaCurrency, diamondCoinsGiven, GaItemTypeDiamondPack,
            productName);
    }

    public static void SendThemeBuyEvent(GameTheme theme)
    {
        // The int cast drops any fraction of the theme price.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, GaCurrency, (int)theme.price, GaItemTypeTheme,
            theme.themeName);
    }

    public static void SendHintBuyEvent(string hintPackName, int priceInDiamonds)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, GaCurrency, priceInDiamonds, GaItemTypeHint,
            hintPackName);
    }

    public static void SendLevelStart()
    {
        // Appending string.Empty turns the level number into a string, so level 3 is sent as "3"
        // under the current pack.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, CustomSceneManager.CurrentPack,
            CustomSceneManager.CurrentLevel + string.Empty);
    }

    public static void SendLevelComplete()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, CustomSceneManager.CurrentPack,
            CustomSceneManager.CurrentLevel + string.Empty);
    }

    public static void SendDesignEvent(string name, float value)
    {
        GameAnalytics.NewDesignEvent(name, value);
    }
}
