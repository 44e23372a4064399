// Stand-in for Unity IAP (UnityEngine.Purchasing, Unity In-App Purchasing package): a store that answers unpaid: nothing is owned and purchases are cancelled, on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined,
        DuplicateTransaction, Unknown
    }

    public interface IPurchasingModule
    {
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

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id) => products.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }

    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        static StandardPurchasingModule s_Instance;

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => s_Instance ??= new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Connects to the store on a later frame; the store knows every product it was given.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new UnpaidStore(listener, builder.products);
            new AsyncOperation(store.Connect);
        }
    }

    // Hooks for tests only: the app's code never calls these.
    public static class UnityPurchasingTestHooks
    {
        internal static readonly HashSet<string> s_Owned = new HashSet<string>();

        // The account owns this product from now on: the next store connection restores it through ProcessPurchase.
        public static void MarkOwned(string productId) => s_Owned.Add(productId);

        // The account owns nothing again.
        public static void ClearOwned() => s_Owned.Clear();
    }

    // The store: its prices are those of Unity's own off-device (fake) store; nobody pays, so nothing is bought.
    internal class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        const string PriceString = "$0.01";

        readonly IStoreListener listener;
        readonly List<Product> all = new List<Product>();

        internal UnpaidStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (var definition in definitions)
                all.Add(new Product(definition, new ProductMetadata(PriceString)));
            products = new ProductCollection(all);
        }

        public ProductCollection products { get; }

        internal void Connect()
        {
            if (all.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(this, this);
            RestoreOwned();
        }

        void RestoreOwned()
        {
            foreach (var product in all)
                if (UnityPurchasingTestHooks.s_Owned.Contains(product.definition.id))
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        // The purchase fails on a later frame: an owned product can't be bought twice, and nothing else is paid for (the payment is cancelled).
        public void InitiatePurchase(Product product)
        {
            bool owned = product != null && UnityPurchasingTestHooks.s_Owned.Contains(product.definition.id);
            new AsyncOperation(() => listener.OnPurchaseFailed(product,
                owned ? PurchaseFailureReason.DuplicateTransaction : PurchaseFailureReason.UserCancelled));
        }

        public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

        // Restores the owned products through ProcessPurchase on a later frame, then reports success.
        public void RestoreTransactions(Action<bool> callback)
        {
            new AsyncOperation(() =>
            {
                RestoreOwned();
                callback?.Invoke(true);
            });
        }
    }
}
