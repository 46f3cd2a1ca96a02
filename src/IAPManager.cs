using System;
using Pelnelin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Registers all products with Apple and Google stores, starts purchases, checks receipts, and
/// grants the items once a receipt passes.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false)]
public class IAPManager : UnitySingleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Raised after ad removal is saved, both on a normal purchase and on the duplicate-transaction
    /// path in OnPurchaseFailed.
    /// </summary>
    public static event Action EventRemoveAds;
    /// <summary>
    /// Raised after hints are added and saved. Diamond purchases have no matching event.
    /// </summary>
    public static event Action EventBuyHint;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable and non-consumable products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    public const string PNRemoveAds = "remove_ads";

    //diamonds
    public const string PNDiamonds100 = "diamonds_100";
    public const string PNDiamonds300 = "diamonds_300";
    public const string PNDiamonds750 = "diamonds_750";
    public const string PNDiamonds1500 = "diamonds_1500";

    //hint
    public const string PNHint2 = "hint_2";
    public const string PNHint5 = "hint_5";
    public const string PNHint12 = "hint_12";
    public const string PNHint30 = "hint_30";

    private static System.Action<bool> air;
    /// <summary>
    /// Static, so it is shared by every instance. BuyProduct sets it, and ProcessPurchase and
    /// OnPurchaseFailed clear it.
    /// </summary>
    public static bool newPurchaseFlag = false; //if the purchase is new or has been completed earlier
    private IStoreController storeController; // The Unity Purchasing system.
    private IExtensionProvider extensionProvider; // The store-specific Purchasing subsystems.

    private string className = string.Empty;

    // Use this for initialization
    private void Start()
    {
        // If we haven't set up the Unity Purchasing reference ...
        if (storeController == null)
        {
            // ... begin to configure our connection to Purchasing.
            InitializePurchasing ();
        }
    }

    /// <summary>
    /// Safe to call again once initialized. The result arrives later in OnInitialized or
    /// OnInitializeFailed, and purchases fail with "Not initialized" until then.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(PNRemoveAds, ProductType.NonConsumable, new IDs
        {
                {PNRemoveAds, AppleAppStore.Name},
                {PNRemoveAds, GooglePlay.Name},
        });

        // Each consumable uses the same identifier on both stores, and each purchase can be bought
        // again and granted again.
        builder.AddProduct(PNDiamonds100, ProductType.Consumable, new IDs
        {
                {PNDiamonds100, AppleAppStore.Name},
                {PNDiamonds100, GooglePlay.Name},
        });
        builder.AddProduct(PNDiamonds300, ProductType.Consumable, new IDs
        {
                {PNDiamonds300, AppleAppStore.Name},
                {PNDiamonds300, GooglePlay.Name},
        });
        builder.AddProduct(PNDiamonds750, ProductType.Consumable, new IDs
        {
                {PNDiamonds750, AppleAppStore.Name},
                {PNDiamonds750, GooglePlay.Name},
        });
        builder.AddProduct(PNDiamonds1500, ProductType.Consumable, new IDs
        {
                {PNDiamonds1500, AppleAppStore.Name},
                {PNDiamonds1500, GooglePlay.Name},
        });

        builder.AddProduct(PNHint2, ProductType.Consumable, new IDs
        {
                {PNHint2, AppleAppStore.Name},
                {PNHint2, GooglePlay.Name},
        });
        builder.AddProduct(PNHint5, ProductType.Consumable, new IDs
        {
                {PNHint5, AppleAppStore.Name},
                {PNHint5, GooglePlay.Name},
        });
        builder.AddProduct(PNHint12, ProductType.Consumable, new IDs
        {
                {PNHint12, AppleAppStore.Name},
                {PNHint12, GooglePlay.Name},
        });
        builder.AddProduct(PNHint30, ProductType.Consumable, new IDs
        {
                {PNHint30, AppleAppStore.Name},
                {PNHint30, GooglePlay.Name},
        });

        Debug.Log("IAPManager Init");

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are set together in OnInitialized, so one non-null check would give the same
    /// result; both are checked anyway.
    /// </summary>
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && extensionProvider != null;
    }

    public void BuyRemoveAds(string className)
    {
        BuyProduct(PNRemoveAds, className);
    }

    public void Buy100Diamonds(string className)
    {
        BuyProduct(PNDiamonds100, className);
    }

    public void Buy300Diamonds(string className)
    {
        BuyProduct(PNDiamonds300, className);
    }

    public void Buy750Diamonds(string className)
    {
        BuyProduct(PNDiamonds750, className);
    }

    public void Buy1500Diamonds(string className)
    {
        BuyProduct(PNDiamonds1500, className);
    }

    public void BuyHint2(string className)
    {
        BuyProduct(PNHint2, className);
    }

    public void BuyHint5(string className)
    {
        BuyProduct(PNHint5, className);
    }

    public void BuyHint12(string className)
    {
        BuyProduct(PNHint12, className);
    }

    public void BuyHint30(string className)
    {
        BuyProduct(PNHint30, className);
    }

    /// <summary>
    /// Failures below are only logged: no popup is shown and the caller is not told.
    /// </summary>
    private void BuyProduct(string productName, string className)
    {
        // Kept in a field because the result arrives later in ProcessPurchase, where it goes to
        // analytics. It is overwritten even when the purchase never starts, and restored purchases
        // report whatever value was set last.
        this.className = className;
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            var product = storeController.products.WithID(productName);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Shown only once a purchase has actually started; ProcessPurchase and
                // OnPurchaseFailed both hide it.
                LoadingPopup.ShowLoadingPopup();
                // Set just before the store call; ProcessPurchase reads it to tell a purchase
                // started here from a restored one.
                newPurchaseFlag = true;
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                storeController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Restoring needs the store extensions, which exist only after OnInitialized.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        extensionProvider = extensions;
    }

    public bool GetIsoCurrencyCode(out string currencyCode)
    {
        // Returns false with an empty code before initialization or when the store returned no
        // products.
        if (storeController == null || storeController.products.all.Length == 0)
        {
            currencyCode = string.Empty;
            return false;
        }

        // The currency of the first product stands for the whole store, on the assumption that all
        // products are priced in one currency.
        currencyCode = storeController.products.all[0].metadata.isoCurrencyCode;
        return true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    private void BuyDiamonds(int number)
    {
        // Saved right away so the grant is on disk before ProcessPurchase returns Complete and the
        // store forgets the transaction.
        TornevelData.NumberOfDiamonds += number;
        DalDataManager.Save();
    }

    private void BuyHints(int number)
    {
        TornevelData.NumberOfHints += number;
        DalDataManager.Save();
        // Raised only after the new count is saved.
        if (EventBuyHint != null) EventBuyHint();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Hidden first so the popup closes on every outcome, including an invalid receipt.
        LoadingPopup.HideLoadingPopup();

        var purchasedProductId = args.purchasedProduct.definition.id;
        var productMetadata = args.purchasedProduct.metadata;

        // An invalid receipt grants nothing but still returns Complete, so Unity IAP does not
        // offer the same purchase again on later launches.
        if (!ValidatePurchase(args))
        {
            string currencyCode = string.Empty;
            GetIsoCurrencyCode(out currencyCode);
            Debug.LogError("Purchased validation unsuccesfull: Currency Code" + currencyCode);
            AnalyticsWrapper.SendInvalidPurchase(purchasedProductId);
            // The purchase did not parse and validate correctly. Do not unlock content or avail the user of the product.
            // Always validate purchases before granting the product.
            return PurchaseProcessingResult.Complete;
        }

        if (purchasedProductId == PNRemoveAds)
        {
            // Saved before the banner is hidden and listeners are told, so the flag persists even
            // if a listener throws.
            TornevelData.AdsRemoved = true;
            DalDataManager.Save();
            MaxSDKManager.Instance.HideBanner();
            if (EventRemoveAds != null) EventRemoveAds();
        }
        else if (purchasedProductId == PNDiamonds100)
        {
            BuyDiamonds(100);
        }
        else if (purchasedProductId == PNDiamonds300)
        {
            BuyDiamonds(300);
        }
        else if (purchasedProductId == PNDiamonds750)
        {
            BuyDiamonds(750);
        }
        else if (purchasedProductId == PNDiamonds1500)
        {
            BuyDiamonds(1500);
        }
        else if (purchasedProductId == PNHint2)
        {
            BuyHints(2);
        }
        else if (purchasedProductId == PNHint5)
        {
            BuyHints(5);
        }
        else if (purchasedProductId == PNHint12)
        {
            BuyHints(12);
        }
        else if (purchasedProductId == PNHint30)
        {
            BuyHints(30);
        }

        // A remove_ads delivery that this session did not start (a restore, or a redelivery at
        // launch) is not reported as a sale; every other delivery, and a fresh remove_ads
        // purchase, is.
        var remove_ads_restored = purchasedProductId == PNRemoveAds && !newPurchaseFlag;
        if (!remove_ads_restored)
        {
            AnalyticsWrapper.SendPurchaseEvent(purchasedProductId, className, productMetadata);
            AdjustSDKManager.SendAdjustPurchaseEvent(purchasedProductId, productMetadata);
            FirebaseSDKManager.EventEcommercePurchase(purchasedProductId, productMetadata);
        }

        // Reset after every delivery so that later deliveries without a new BuyProduct call count
        // as restores in the check above.
        newPurchaseFlag = false;

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    private bool ValidatePurchase(PurchaseEventArgs args)
    {
        return ValidateReceipt(args.purchasedProduct.receipt);
    }

    private bool ValidateReceipt(string receipt)
    {
        // Starts as true and becomes false only in the catch below.
        var valid = true;

        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
            AppleTangle.Data(), Application.identifier);

        // Only IAPSecurityException marks the receipt invalid; any other exception leaves this
        // method and ProcessPurchase without a result.
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (var productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            valid = false;
        }

        return valid;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        LoadingPopup.HideLoadingPopup();

        // Cleared on failure too, so a later restore is not mistaken for a new purchase.
        newPurchaseFlag = false;
        // The store rejects buying remove_ads again when it is already owned. If the store still
        // holds a valid receipt, ad removal is granted here as if the purchase had gone through.
        if (failureReason == PurchaseFailureReason.DuplicateTransaction && product.definition.id == PNRemoveAds
            && product.hasReceipt && ValidateReceipt(product.receipt))
        {
            TornevelData.AdsRemoved = true;
            DalDataManager.Save();
            MaxSDKManager.Instance.HideBanner();
            if (EventRemoveAds != null) EventRemoveAds();
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    public string GetProductPrice(string productName)
    {
        // Returns an empty string until OnInitialized has run.
        if (storeController != null)
            return storeController.products.WithID(productName).metadata.localizedPriceString;
        return string.Empty;
    }
}
