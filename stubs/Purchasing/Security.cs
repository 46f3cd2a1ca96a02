// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation) and the obfuscated store keys, which here hold nothing.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }
    public class InvalidReceiptDataException : IAPSecurityException { public InvalidReceiptDataException(string m) : base(m) { } }
    public class StoreNotSupportedException : IAPSecurityException { public StoreNotSupportedException(string m) : base(m) { } }
    public class InvalidBundleIdException : IAPSecurityException { public InvalidBundleIdException(string m) : base(m) { } }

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
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class CrossPlatformValidator
    {
        readonly string appId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { appId = appBundleId; }

        // Reads the stand-in store's receipt: {"Store":"fake","TransactionID":..,"Payload":"{productId, packageName, purchaseTime}"}.
        // Anything else, or a receipt for another app, throws an IAPSecurityException.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string productId, transactionId, packageName;
            DateTime date;
            try
            {
                var receipt = JObject.Parse(unityIAPReceipt);
                if ((string)receipt["Store"] != "fake") throw new StoreNotSupportedException("Store not supported: " + receipt["Store"]);
                var payload = JObject.Parse((string)receipt["Payload"]);
                productId = (string)payload["productId"];
                transactionId = (string)receipt["TransactionID"];
                packageName = (string)payload["packageName"];
                date = payload["purchaseTime"].ToObject<DateTime>();
            }
            catch (Exception e) when (!(e is IAPSecurityException))
            {
                throw new InvalidReceiptDataException("Unreadable receipt: " + e.Message);
            }
            if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(transactionId))
                throw new InvalidReceiptDataException("Receipt without product or transaction");
            if (packageName != appId)
                throw new InvalidBundleIdException("Receipt for another app: " + packageName);
            return new IPurchaseReceipt[] { new StoreReceipt { productID = productId, transactionID = transactionId, purchaseDate = date } };
        }
    }
}
