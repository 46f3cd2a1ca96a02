/*
 * Runs IAPManager inside isolated game runs and checks what each purchase path leaves behind:
 * TornevelData counters, the buy events, the save file, on-screen text and the analytics lines in
 * Game.Log. Both tests wait for IsInitialized before buying through the store. A purchase meant to
 * go through is preceded by StandardPurchasingModule.TestPays, and the test waits briefly for the
 * purchase callback before asserting.
 */
using System.IO;
using System.Linq;
using Pelnelin;
using UnityEngine.Purchasing;
using Xunit;
using Assert = Xunit.Assert;
using static System.FormattableString;

/// <summary>
/// IAPManager against the store stand-in: paid purchases granted and reported once after the
/// receipt check, purchases before the store is ready, receipts that don't pass.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// Static, so these counters are shared by the whole class and never reset; the counts of 1 and
    /// 2 asserted below assume that nothing else has subscribed handlers.
    /// </summary>
    static int hintEvents, removeAdsEvents;

    [Fact]
    public void PaidHintsAndAdRemovalAreGrantedSavedAndReportedOnce()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            IAPManager.EventBuyHint += () => hintEvents++;
            IAPManager.EventRemoveAds += () => removeAdsEvents++;
            var store = IAPManager.Instance;
            // A purchase made before initialization fails, as the second test shows, so this test
            // waits up to one second for the store.
            Game.WaitFor(() => store.IsInitialized(), 1, "the store");

            StandardPurchasingModule.TestPays();
            store.BuyHint5("Test");
            Game.Wait(0.05f);
            Assert.Equal(5, TornevelData.NumberOfHints);
            Assert.Equal(1, hintEvents);
            Assert.Equal("5", Game.Text("HintCount"));
            // Reported once each, at the price the store gave.
            var price = Game.Product(IAPManager.PNHint5);
            // The business event takes the price in minor units: a localized price of 0.99 becomes
            // 99 through localizedPrice * 100 formatted with no decimals. Invariant keeps a dot as
            // the decimal separator in any culture.
            Assert.Single(Game.Log, line => line == Invariant($"GameAnalytics business: {price.isoCurrencyCode} {price.localizedPrice * 100:0} DiamondPack hint_5 Test"));
            Assert.Single(Game.Log, line => line.StartsWith("GameAnalytics resource: Source Diamond 0 DiamondPack hint_5"));
            Assert.Single(Game.Log, line => line == Invariant($"Adjust event: purchase {price.localizedPrice} {price.isoCurrencyCode} product_id=hint_5"));

            // Touching the ad manager brings up its banner, so the ad-removal purchase can be
            // shown to take it down.
            UnitySingleton<MaxSDKManager>.TouchInstance();
            Assert.True(Game.Exists("FakeBanner(Clone)"));
            StandardPurchasingModule.TestPays();
            store.BuyRemoveAds("Test");
            Game.Wait(0.05f);
            Assert.True(TornevelData.AdsRemoved);
            Assert.Equal(1, removeAdsEvents);
            Assert.False(Game.Exists("FakeBanner(Clone)"));
            // The flag has to reach the save file, not only memory.
            Assert.Contains("ads_removed", File.ReadAllText(DalDataManager.FilePath));

            // Bought again: the store refuses the duplicate, the valid receipt it holds keeps ads off.
            TornevelData.AdsRemoved = false;
            store.BuyRemoveAds("Test");
            Game.Wait(0.05f);
            Assert.True(Game.Logged("PurchaseFailureReason: DuplicateTransaction"));
            Assert.True(TornevelData.AdsRemoved);
            // The refused duplicate still raises the ad-removal event, so the count goes from 1 to
            // 2.
            Assert.Equal(2, removeAdsEvents);
            // There are two lines in all, for the hint pack and the first ad removal; the
            // duplicate reports no purchase.
            Assert.Equal(2, Game.Log.Count(line => line.StartsWith("GameAnalytics business")));
            Assert.Equal(2, Game.Log.Count(line => line.StartsWith("Adjust event: purchase")));
        });
    }

    [Fact]
    public void EarlyAndUnreadablePurchasesGrantNothing()
    {
        Isolated.Run(() =>
        {
            Game.Register();
            var store = IAPManager.Instance;
            // Before initialization the price lookup gives an empty string rather than failing.
            Assert.Equal("", store.GetProductPrice(IAPManager.PNDiamonds100));
            store.Buy100Diamonds("Test");
            Assert.True(Game.Logged("BuyProductID FAIL. Not initialized."));
            Game.WaitFor(() => store.IsInitialized(), 1, "the store");

            // The unreadable receipt fails validation. Nothing is granted and the failure goes out
            // as a design event, while no business event and no loading popup remain.
            StandardPurchasingModule.TestPays("not a receipt");
            store.Buy750Diamonds("Test");
            Game.Wait(0.05f);
            Assert.True(Game.Logged("Invalid receipt, not unlocking content"));
            Assert.True(Game.Logged("GameAnalytics design: InvalidPurchase:diamonds_750"));

            Assert.Equal(0, TornevelData.NumberOfDiamonds);
            Assert.Equal(0, Game.Count<LoadingPopup>());
            Assert.False(Game.Logged("GameAnalytics business"));
        });
    }
}
