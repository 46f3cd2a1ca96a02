// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation) and the obfuscated store keys, which here hold nothing.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
        DateTime purchaseDate { get; }
    }

    class StoreReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public string transactionID { get; set; }
        public DateTime purchaseDate { get; set; }
    }

    // The real key data is hidden data of the game and stays out: these hold none.
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        readonly string appId;

        /// <summary>
        /// The Google key and Apple certificate are ignored in this stub and no receipt signature
        /// is checked, unlike Unity's validator, which verifies Google Play and App Store receipts
        /// with them.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            appId = appBundleId;
        }

        // Reads the stand-in store's receipt: {"Store":"fake","TransactionID":..,"Payload":"{productId, packageName, purchaseTime}"}.
        // Anything else, or a receipt for another app, throws an IAPSecurityException.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            StoreReceipt result;
            string packageName;
            try
            {
                var receipt = JObject.Parse(unityIAPReceipt);
                var payload = JObject.Parse((string)receipt["Payload"]);
                if ((string)receipt["Store"] != "fake")
                    throw new Exception("store not supported: " + receipt["Store"]);
                result = new StoreReceipt
                {
                    productID = (string)payload["productId"],
                    transactionID = (string)receipt["TransactionID"],
                    purchaseDate = payload["purchaseTime"].ToObject<DateTime>(),
                };
                packageName = (string)payload["packageName"];
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("Unreadable receipt: " + e.Message);
            }
            if (string.IsNullOrEmpty(result.productID) || string.IsNullOrEmpty(result.transactionID))
                throw new IAPSecurityException("Receipt without product or transaction");
            if (packageName != appId)
                throw new IAPSecurityException("Receipt for another app: " + packageName);
            return new IPurchaseReceipt[] { result };
        }
    }
}
