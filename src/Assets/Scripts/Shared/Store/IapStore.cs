/*
 * Wraps Unity IAP purchasing behind two events: OnPurchase, which carries a reason string, and
 * OnPurchaseFailed, which carries an IapFailure. A nested StoreListener receives the
 * IStoreListener callbacks for its owning IapStore. In the bodies shown, the instance property and
 * GetIapProduct return null, and ProcessPurchase reports every purchase as Complete.
 */
namespace CalveNor.Shared.Store
{
    using System.Collections.Generic;
    using UnityEngine.Purchasing;
    using UnityEngine;

    internal class IapStore
    {
        internal delegate void OnPurchaseEvent(IapProduct iapProduct, string reason);
        internal event OnPurchaseEvent OnPurchase;

        internal delegate void OnPurchaseFailedEvent(IapProduct iapProduct, IapFailure iapFailure);
        internal event OnPurchaseFailedEvent OnPurchaseFailed;

        /// <summary>
        /// Depends only on storeController being non-null and not on stateMachine reaching
        /// Finished.
        /// </summary>
        internal bool initialized => storeController != null;

        /// <summary>
        /// Values tracked by stateMachine; None is the default value 0.
        /// </summary>
        internal enum State
        {
            None,
            InitializeUnityServices,
            PreInitialize,
            Initialize,
            PostInitialize,
            Finished,
            Error
        }

        internal StateMachine<State> stateMachine;
        private Dictionary<string, IapProduct> iapProductsById;
        private IStoreController storeController;
        private StoreListener storeListener;
        private string reason;

        private IExtensionProvider extensionProvider;

        /// <summary>
        /// Kept separate from the instance property, whose getter returns null whatever this field
        /// holds.
        /// </summary>
        internal static IapStore _instance;

        internal static IapStore instance
        {
            get
            {
                return null;
            }
        }

        internal void Initialize(IEnumerable<IapProduct> iapProducts)
        {
        }

        private async void InitializeUnityServices(IEnumerable<IapProduct> iapProducts)
        {
        }

        private void InitializeUnityPurchasing(IEnumerable<IapProduct> iapProducts)
        {
        }

        private void HandleInitialized(IExtensionProvider extensionProvider)
        {
        }

        /// <summary>
        /// Returns null for every id, including ids present in iapProductsById.
        /// </summary>
        private IapProduct GetIapProduct(string id)
        {
            IapProduct iapProduct = null;

            return iapProduct;
        }

        private void OnDeferred(Product product)
        {
        }

        private void HandlePurchase(Product product)
        {
        }

        private void FirePurchase(IapProduct iapProduct, string reason)
        {
        }

        private void FirePurchaseFailed(IapProduct iapProduct, IapFailure iapFailure)
        {
        }

        private void TrackPurchase(Product product, IapProduct iapProduct, string reason, string transactionId)
        {
        }

        private void HandlePurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
        }

        internal void Purchase(string id, string reason)
        {
        }

        private class StoreListener : IStoreListener
        {
            private IapStore iapStore;

            public void OnInitialized(IStoreController storeController, IExtensionProvider extensionProvider)
            {
            }

            public void OnInitializeFailed(InitializationFailureReason error)
            {
            }

            public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
            {
            }

            public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEventArgs)
            {
                var purchasedProduct = purchaseEventArgs.purchasedProduct;

                // Complete tells Unity IAP the purchase is finished, so it is not delivered to
                // ProcessPurchase again.
                return PurchaseProcessingResult.Complete;
            }
        }
    }
}
