// Stand-in for the engine's billing service (UnityEngine.Purchasing). There is no store: it
// initializes with the builder's products and answers every purchase unpaid (OnPurchaseFailed).
// Only a test's own call, StandInStore.CompletePurchase, completes one (then ProcessPurchase
// runs). Restoring is an Apple store matter, which this machine is not.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// Store-specific ids of a product: { id, store name }.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                idsByStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idsByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    /// <summary>
    /// What a store would tell of a product; with no store, only the title (the id) is known.
    /// </summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = string.Empty;
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; } = string.Empty;
        public string isoCurrencyCode { get; internal set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        /// <summary>
        /// The modules are ignored in this stub, unlike Unity IAP, which uses them to pick the
        /// store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Takes the id of whichever store the IDs enumerate last, not that of the running
            // store as Unity IAP does; with no IDs the product id stays.
            string storeSpecificId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
            {
                storeSpecificId = pair.Value;
            }
            products.all.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = storeSpecificId },
                metadata = new ProductMetadata { localizedTitle = id },
                availableToPurchase = true
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Calls OnInitialized before returning and never OnInitializeFailed, where Unity IAP
        /// answers later, once the store has replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore.current = new StandInStore(listener, builder.products);
            listener.OnInitialized(StandInStore.current, StandInStore.current);
        }
    }

    /// <summary>
    /// The store of this stand-in: every purchase is answered unpaid.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        internal static StandInStore current;
        readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            // Throws for every extension type, where Unity IAP hands back the extension asked for.
            throw new NotSupportedException("No store extension " + typeof(T).Name + " on this machine.");
        }

        /// <summary>
        /// Completes a purchase as a paying store would: for tests only.
        /// </summary>
        internal static PurchaseProcessingResult CompletePurchase(string productId)
        {
            return current.listener.ProcessPurchase(new PurchaseEventArgs(current.products.WithID(productId)));
        }
    }
}
