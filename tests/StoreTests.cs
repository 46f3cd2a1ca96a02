using System.IO;
using Pelnelin;
using UnityEngine.Purchasing;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// IAPManager against the store stand-in: unpaid answers, paid grants after the receipt check,
/// receipts that don't pass.
/// </summary>
public class StoreTests
{
    static int hintEvents, removeAdsEvents;

    [Fact]
    public void PaidHintsAndAdRemovalAreGrantedSavedAndReported()
    {
        Isolated.Run(() =>
        {
            Game.Start("Game", 1);
            IAPManager.EventBuyHint += () => hintEvents++;
            IAPManager.EventRemoveAds += () => removeAdsEvents++;
            var store = IAPManager.Instance;
            Game.WaitFor(() => store.IsInitialized(), 1, "the store");

            StandardPurchasingModule.TestPays();
            store.BuyHint5("Test");
            Game.Wait(0.05f);
            Assert.Equal(5, TornevelData.NumberOfHints);
            Assert.Equal(1, hintEvents);
            Assert.Equal("5", Game.Text("HintCount"));
            Assert.True(Game.Logged("GameAnalytics business: USD 699 DiamondPack hint_5 Test"));
            Assert.True(Game.Logged("Adjust event: purchase 6.99 USD product_id=hint_5"));

            UnitySingleton<MaxSDKManager>.TouchInstance();
            Assert.True(Game.Exists("FakeBanner(Clone)"));
            StandardPurchasingModule.TestPays();
            store.BuyRemoveAds("Test");
            Game.Wait(0.05f);
            Assert.True(TornevelData.AdsRemoved);
            Assert.Equal(1, removeAdsEvents);
            Assert.False(Game.Exists("FakeBanner(Clone)"));
            Assert.Contains("ads_removed", File.ReadAllText(DalDataManager.FilePath));

            // Bought again: the store refuses the duplicate, the valid receipt it holds keeps ads off.
            TornevelData.AdsRemoved = false;
            store.BuyRemoveAds("Test");
            Game.Wait(0.05f);
            Assert.True(Game.Logged("PurchaseFailureReason: DuplicateTransaction"));
            Assert.True(TornevelData.AdsRemoved);
            Assert.Equal(2, removeAdsEvents);
        });
    }

    [Fact]
    public void UnpaidEarlyAndUnreadablePurchasesGrantNothing()
    {
        Isolated.Run(() =>
        {
            Game.Register();
            var store = IAPManager.Instance;
            Assert.Equal("", store.GetProductPrice(IAPManager.PNDiamonds100));
            store.Buy100Diamonds("Test");
            Assert.True(Game.Logged("BuyProductID FAIL. Not initialized."));
            Game.WaitFor(() => store.IsInitialized(), 1, "the store");
            Assert.Equal("$1.99", store.GetProductPrice(IAPManager.PNDiamonds100));

            store.BuyHint2("Test");
            Game.Wait(0.05f);
            Assert.True(Game.Logged("PurchaseFailureReason: PaymentDeclined"));

            StandardPurchasingModule.TestPays("not a receipt");
            store.Buy750Diamonds("Test");
            Game.Wait(0.05f);
            Assert.True(Game.Logged("Invalid receipt, not unlocking content"));
            Assert.True(Game.Logged("GameAnalytics design: InvalidPurchase:diamonds_750"));

            Assert.Equal(0, TornevelData.NumberOfDiamonds);
            Assert.Equal(0, TornevelData.NumberOfHints);
            Assert.Equal(0, Game.Count<LoadingPopup>());
            Assert.False(Game.Logged("GameAnalytics business"));
        });
    }
}
