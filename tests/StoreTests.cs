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
            G.Start("Game", 1);
            IAPManager.EventBuyHint += () => hintEvents++;
            IAPManager.EventRemoveAds += () => removeAdsEvents++;
            var store = IAPManager.Instance;
            G.WaitFor(() => store.IsInitialized(), 1, "the store");

            StandardPurchasingModule.TestPays();
            store.BuyHint5("Test");
            G.Wait(0.05f);
            Assert.Equal(5, TornevelData.NumberOfHints);
            Assert.Equal(1, hintEvents);
            Assert.Equal("5", G.Text("HintCount"));
            Assert.True(G.Logged("GameAnalytics business: USD 699 DiamondPack hint_5 Test"));
            Assert.True(G.Logged("Adjust event: purchase 6.99 USD product_id=hint_5"));

            UnitySingleton<MaxSDKManager>.TouchInstance();
            Assert.True(G.Exists("FakeBanner(Clone)"));
            StandardPurchasingModule.TestPays();
            store.BuyRemoveAds("Test");
            G.Wait(0.05f);
            Assert.True(TornevelData.AdsRemoved);
            Assert.Equal(1, removeAdsEvents);
            Assert.False(G.Exists("FakeBanner(Clone)"));
            Assert.Contains("ads_removed", File.ReadAllText(DalDataManager.FilePath));

            // Bought again: the store refuses the duplicate, the valid receipt it holds keeps ads off.
            TornevelData.AdsRemoved = false;
            store.BuyRemoveAds("Test");
            G.Wait(0.05f);
            Assert.True(G.Logged("PurchaseFailureReason: DuplicateTransaction"));
            Assert.True(TornevelData.AdsRemoved);
            Assert.Equal(2, removeAdsEvents);
        });
    }

    [Fact]
    public void UnpaidEarlyAndUnreadablePurchasesGrantNothing()
    {
        Isolated.Run(() =>
        {
            G.Register();
            var store = IAPManager.Instance;
            Assert.Equal("", store.GetProductPrice(IAPManager.PNDiamonds100));
            store.Buy100Diamonds("Test");
            Assert.True(G.Logged("BuyProductID FAIL. Not initialized."));
            G.WaitFor(() => store.IsInitialized(), 1, "the store");
            Assert.Equal("$1.99", store.GetProductPrice(IAPManager.PNDiamonds100));

            store.BuyHint2("Test");
            G.Wait(0.05f);
            Assert.True(G.Logged("PurchaseFailureReason: PaymentDeclined"));

            StandardPurchasingModule.TestPays("not a receipt");
            store.Buy750Diamonds("Test");
            G.Wait(0.05f);
            Assert.True(G.Logged("Invalid receipt, not unlocking content"));
            Assert.True(G.Logged("GameAnalytics design: InvalidPurchase:diamonds_750"));

            Assert.Equal(0, TornevelData.NumberOfDiamonds);
            Assert.Equal(0, TornevelData.NumberOfHints);
            Assert.Equal(0, G.Count<LoadingPopup>());
            Assert.False(G.Logged("GameAnalytics business"));
        });
    }
}
