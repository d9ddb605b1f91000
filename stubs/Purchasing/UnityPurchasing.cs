// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products asked for and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    /// <summary>
    /// Only PaymentDeclined exists here, whereas Unity IAP's PurchaseFailureReason also has other
    /// reasons, such as UserCancelled.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    /// <summary>
    /// Only Complete exists here, whereas Unity IAP also has Pending, which leaves a purchase
    /// unfinished until it is confirmed.
    /// </summary>
    public enum PurchaseProcessingResult
    {
        Complete
    }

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

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString;

        public ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        /// <summary>
        /// This stays true here, whereas in Unity IAP the store reports whether each product can be
        /// bought.
        /// </summary>
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all;

        public ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null) { instance = new StandardPurchasingModule(); }
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        public List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// This stub ignores both modules and returns an empty builder, whereas Unity IAP uses the
        /// modules to configure its stores.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Exists(p => p.id == id)) { products.Add(new ProductDefinition(id, type)); }
            return this;
        }
    }

    /// <summary>
    /// Initialize answers at once: OnInitialized with the products asked for (none: OnInitializeFailed).
    /// A product's price string is what Prices holds for its id, else empty: no store here knows a price.
    /// Every purchase answers OnPurchaseFailed with PaymentDeclined; only a test may set TestPaid.
    /// </summary>
    public static class UnityPurchasing
    {
        /// <summary>Tests only: purchases are paid and go to ProcessPurchase.</summary>
        public static bool TestPaid;

        public static Dictionary<string, string> Prices = new Dictionary<string, string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                string price;
                Prices.TryGetValue(definition.id, out price);
                products.Add(new Product(definition, new ProductMetadata(price ?? string.Empty)));
            }
            Store store = new Store(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            IStoreListener listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (TestPaid)
                {
                    Debug.Log("UnityPurchasing: " + product.definition.id + " paid (test)");
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Debug.Log("UnityPurchasing: " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
