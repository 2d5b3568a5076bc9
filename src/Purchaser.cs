using UnityEngine;
using UnityEngine.Purchasing;
using Fabric.Answers;
using System.Collections.Generic;
using System;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener {

    public Action<string> onPurchaseSucceeded;
    public Action<string, PurchaseFailureReason> onPurchaseFailed;
    public Action onProductMetadataCreated;

    private Dictionary<string, ProductMetadata> productMetadata;


    /// <summary>
    /// Static, so the store references outlive any one Purchaser. Later instances see them and skip
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Initializes only while no controller has been received, since the controller is set in
    /// OnInitialized.
    /// </summary>
    void Awake()
    {
        if (m_StoreController == null)
        {
            // If we haven't set up the Unity Purchasing reference
            InitializePurchasing();
        }
    }

    /// <summary>
    /// IsInitialized stays false until OnInitialized arrives, so a call made before that starts
    /// initialization again.
    /// </summary>
    public void InitializePurchasing() {

        if (IsInitialized ()) {
            return;
        }

        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        // The catalog comes from ShopItemManager, so adding an item there registers it with both
        // stores under the same id.
        ShopItem[] items = ShopItemManager.GetInstance ().GetItems ();
        foreach (ShopItem each in items) {
            builder.AddProduct (each.productId, each.type, new IDs {
                { each.productId, AppleAppStore.Name },
                { each.productId, GooglePlay.Name },
            });
        }

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Both references are set together in OnInitialized, so either both are null or both are set.
	/// </summary>
	private bool IsInitialized () {
		
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

    /// <summary>
    /// Returns true only when the purchase was handed to the store. The outcome arrives later in
    /// ProcessPurchase or OnPurchaseFailed. Exceptions are logged and reported as false.
    /// </summary>
    public bool Purchase (string productId) {
        bool caller = false;

        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                    m_StoreController.InitiatePurchase(product);
                    caller = true;
                }
                else {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }

        return caller;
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
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.

                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    #region IStoreListener

    // Unity Purchasing has retrieved the product catalog and initialized itself.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {

        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Metadata is built before listeners are told, so GetProductMetadata is non-null inside
        // that callback.
        createProductMetadata ();
        if (onProductMetadataCreated != null) {
            onProductMetadataCreated.Invoke();
        }
    }

    /// <summary>
    /// Rebuilt from scratch on each initialization. Dictionary.Add throws if two shop items share a
    /// productId. Every shop item is expected to be in the controller's product list.
    /// </summary>
    private void createProductMetadata () {
        productMetadata = new Dictionary<string, ProductMetadata>();
        ShopItem[] items = ShopItemManager.GetInstance().GetItems();
        foreach (ShopItem each in items) {
            productMetadata.Add(each.productId, m_StoreController.products.WithID(each.productId).metadata);

            Debug.Log("SHOP_ITEM shopItem.productId = " + each.productId);
            Product product = m_StoreController.products.WithID(each.productId);
            Debug.Log("SHOP_ITEM metadata.isoCurrencyCode = " + product.metadata.isoCurrencyCode);
            Debug.Log("SHOP_ITEM metadata.localizedDescription = " + product.metadata.localizedDescription);
            Debug.Log("SHOP_ITEM metadata.localizedPrice = " + product.metadata.localizedPrice);
            Debug.Log("SHOP_ITEM metadata.localizedPriceString = " + product.metadata.localizedPriceString);
            Debug.Log("SHOP_ITEM metadata.localizedTitle = " + product.metadata.localizedTitle);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error) {

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Grants the content and saves it before the analytics call. The analytics call is wrapped so
    /// its exceptions cannot block the grant. Returning Complete tells the store the transaction is
    /// finished. ShopItemManager.Purchase throws for an id it does not know.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        string productId = args.purchasedProduct.definition.id;
        ShopItemManager.GetInstance ().Purchase (productId);

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        try
        {
            Answers.LogPurchase(args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, true, args.purchasedProduct.metadata.localizedTitle, null, productId);

        }
        catch (System.Exception) {}

        if (onPurchaseSucceeded != null) {
            onPurchaseSucceeded.Invoke(productId);
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// The log and analytics use storeSpecificId, while the callback receives definition.id, the id
    /// the shop UI knows.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        try
        {
            Dictionary<string, object> customAttributes = new Dictionary<string, object>();
            customAttributes.Add("reason", failureReason.ToString());

            Answers.LogPurchase(product.metadata.localizedPrice, product.metadata.isoCurrencyCode, false, product.metadata.localizedTitle, null, product.definition.storeSpecificId, customAttributes);
        }
        catch (System.Exception)
        {
        }

        if (onPurchaseFailed != null) {
            onPurchaseFailed.Invoke(product.definition.id, failureReason);
        }
    }

    /// <summary>
    /// True once OnInitialized has run on this instance, because the metadata field is per
    /// instance.
    /// </summary>
    public bool IsProductMetadataCreated () {
        if (productMetadata != null) {
            return true;
        }
        return false;
    }
    public Dictionary<string, ProductMetadata> GetProductMetadata () {
        return productMetadata;
    }
    #endregion

}
