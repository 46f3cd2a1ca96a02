using com.adjust.sdk;
using UnityEngine.Purchasing;

/// <summary>
/// Reports store purchases to Adjust as a revenue event.
/// </summary>
public static class AdjustSDKManager
{
    const string PurchaseEventToken = "purchase";

    public static void SendAdjustPurchaseEvent(string productName, ProductMetadata metaData)
    {
        var adjustEvent = new AdjustEvent(PurchaseEventToken);
        adjustEvent.setRevenue((double)metaData.localizedPrice, metaData.isoCurrencyCode);
        adjustEvent.addCallbackParameter("product_id", productName);
        Adjust.trackEvent(adjustEvent);
    }
}
