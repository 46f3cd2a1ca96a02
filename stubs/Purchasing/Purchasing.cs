// Stand-in for UnityEngine.Purchasing (Unity IAP): a store that answers unpaid unless a test's own call makes the next purchase pay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined = 5, DuplicateTransaction }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    // Store-specific identifiers, filled by collection initializers: { { id, storeName }, ... }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> identifiers = new Dictionary<string, string>();
        public void Add(string id, params string[] stores)
        {
            foreach (var s in stores)
                identifiers[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return identifiers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        internal ProductType type;
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
        /// <summary>
        /// Title and description are dropped here, so unlike Unity IAP's ProductMetadata there are
        /// no localizedTitle or localizedDescription properties.
        /// </summary>
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Every product is always purchasable here, whereas Unity IAP reports what the store says.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        internal static bool pays;
        internal static string receiptOverride;

        public static StandardPurchasingModule Instance()
        {
            return instance ?? (instance = new StandardPurchasingModule());
        }

        // The stand-in's own test-only call: the next purchase (only that one) is paid. Its receipt is
        // the store's JSON, or receiptOverride as given (e.g. one the validator can't read).
        public static void TestPays(string receiptOverride = null)
        {
            pays = true;
            StandardPurchasingModule.receiptOverride = receiptOverride;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module argument is ignored here, while Unity IAP uses it to choose the store.
            return new ConfigurationBuilder();
        }

        // The stand-in store is a GooglePlay one.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            foreach (var kv in storeIDs)
                if (kv.Key == GooglePlay.Name)
                    storeId = kv.Value;
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers queued for the frame after the call, as the real store answers asynchronously.
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        static UnityPurchasing()
        {
            Simulation.OnFrame += Update;
        }

        static void Update()
        {
            foreach (var a in pending.Where(a => a.Key < Simulation.frame).ToArray())
            {
                pending.Remove(a);
                try
                {
                    a.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Later(IStoreListener listener, Action answer)
        {
            // A listener destroyed meanwhile (e.g. by a test reset) gets nothing.
            pending.Add(new KeyValuePair<int, Action>(Simulation.frame, () =>
            {
                if (listener is Object o && o == null)
                    return;
                answer();
            }));
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Prices are made up from each product's place: $0.99, $1.99, $2.99, ...
            var products = builder.products.Select((d, i) => new Product(d, new ProductMetadata(
                "$" + (i + 0.99m).ToString("0.00", CultureInfo.InvariantCulture), d.id, d.id, "USD", i + 0.99m))).ToArray();
            var store = new FakeStore(listener, new ProductCollection(products));
            // Initialization always succeeds here, one frame later; OnInitializeFailed is never
            // called, unlike Unity IAP when purchasing is unavailable.
            Later(listener, () => listener.OnInitialized(store, store));
        }
    }

    class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static int transactions;
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        public FakeStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = StandardPurchasingModule.pays;
            string receiptOverride = StandardPurchasingModule.receiptOverride;
            StandardPurchasingModule.pays = false;
            StandardPurchasingModule.receiptOverride = null;
            Debug.Log("Store: purchase of " + product.definition.id + (paid ? " paid" : " not paid"));
            UnityPurchasing.Later(listener, () =>
            {
                if (product.definition.type == ProductType.NonConsumable && product.hasReceipt)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
                else if (!paid)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    product.receipt = receiptOverride ?? JsonConvert.SerializeObject(new
                    {
                        Store = "fake",
                        TransactionID = "fake." + (++transactions),
                        Payload = JsonConvert.SerializeObject(new
                        {
                            productId = product.definition.id,
                            packageName = Application.identifier,
                            purchaseTime = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
                        }),
                    });
                    // The returned result is ignored, so a purchase answered Pending is neither
                    // kept nor delivered again, unlike Unity IAP, which redelivers pending
                    // purchases until they are confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        // Nothing was bought in earlier sessions of this store, so the restore finds nothing.
        public void RestoreTransactions(Action<bool> callback)
        {
            UnityPurchasing.Later(listener, () => callback(true));
        }
    }
}
