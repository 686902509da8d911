// Plain stand-in for Unity IAP (UnityEngine.Purchasing): no store here; written from the game's calls.
// Initialize answers OnInitialized at once with the added products, each available. InitiatePurchase
// answers OnPurchaseFailed (PaymentDeclined) unless a test has set StandInStore.PurchasesPaid; then
// ProcessPurchase gets the product with a Google Play style receipt. The Apple extension's
// RestoreTransactions answers false.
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

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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

    public interface IStoreConfiguration
    {
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public bool availableToPurchase = true;
        public string receipt;

        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }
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
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    /// <summary>Store ids per product, as written in the AddProduct calls.</summary>
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string[]> ids = new Dictionary<string, string[]>();

        public void Add(string id, params string[] stores)
        {
            ids[id] = stores;
        }

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type and store ids are ignored in this stub, and only the id is kept;
            // Unity IAP keeps the id, the type and the store-specific id in each product's
            // definition.
            if (products.WithID(id) == null)
                products.all.Add(new Product(id));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(IStoreConfiguration)this;
        }

        void IGooglePlayConfiguration.SetPublicKey(string key)
        {
            Debug.Log("Purchasing: SetPublicKey");
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Purchasing: Initialize, " + builder.products.all.Count + " products");
            StandInStore store = new StandInStore(listener, builder.products);
            // Unity IAP answers later, once the store has replied, and can call OnInitializeFailed
            // instead; this stub calls OnInitialized before Initialize returns and never reports a
            // failure.
            listener.OnInitialized(store, store);
        }

        public static void ClearTransactionLog()
        {
            // This stub only writes a log line; Unity IAP empties its record of finished
            // transactions here.
            Debug.Log("Purchasing: ClearTransactionLog");
        }
    }

    /// <summary>The stand-in store. Purchases go unpaid unless a test sets PurchasesPaid.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Test switch: when true, InitiatePurchase pays and calls ProcessPurchase.</summary>
        public static bool PurchasesPaid;

        static int orders;
        readonly IStoreListener listener;
        readonly ProductCollection collection;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            collection = products;
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchasing: InitiatePurchase " + product.definition.id + (PurchasesPaid ? ", paid" : ", unpaid"));
            if (!PurchasesPaid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            orders++;
            string token = "standin-token-" + orders;
            string data = "{\"orderId\":\"GPA.0000-" + orders + "\",\"packageName\":\"" + Application.identifier
                + "\",\"productId\":\"" + product.definition.id + "\",\"purchaseTime\":"
                + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0,\"purchaseToken\":\"" + token + "\"}";
            string payload = "{\"json\":" + Quote(data) + ",\"signature\":\"standin-signature\"}";
            product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + token + "\",\"Payload\":" + Quote(payload) + "}";
            // The PurchaseProcessingResult that ProcessPurchase returns is dropped in this stub;
            // Unity IAP uses it to decide whether the transaction is finished.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(IStoreExtension)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("Purchasing: RestoreTransactions, nothing to restore");
            callback(false);
        }
    }
}
