// Stand-in for Unity IAP's setup and store (billing): initializing answers with a controller over the builder's
// products, and every purchase answers unpaid (PurchasingUnavailable), nothing granted. Only a test's own code may
// set StoreStandIn.AnswerPaid, under which a purchase goes to ProcessPurchase as paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        // False unless a test sets it; no game start or player command does.
        public static bool AnswerPaid;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        /// <summary>
        /// The modules are ignored here; in Unity IAP the module passed in picks and configures the
        /// platform's store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (definitions.All(d => d.id != id))
                definitions.Add(new ProductDefinition(id, type));
            return this;
        }

        internal IEnumerable<ProductDefinition> Definitions => definitions;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null)
                return;
            var store = new StandInStore(listener, builder.Definitions.Select(d => new Product(d)));
            // Unity IAP answers initialization later, after fetching product data from the store;
            // this stub calls OnInitialized before Initialize returns, with no store metadata.
            listener.OnInitialized(store, store);
        }
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private int transactions;

        public StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null)
                return;
            if (!StoreStandIn.AnswerPaid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            product.transactionID = "StandIn." + ++transactions;
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            // The result of ProcessPurchase is ignored here, and it runs before InitiatePurchase
            // returns; in Unity IAP a Pending result leaves the transaction open until it is
            // confirmed later.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void InitiatePurchase(string productId, string payload)
        {
            var product = products.WithID(productId);
            if (product == null)
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
            else
                InitiatePurchase(product, payload);
        }

        public void InitiatePurchase(string productId) => InitiatePurchase(productId, "");

        public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

        // Nothing was ever paid, so nothing is restored.
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
    }
}
