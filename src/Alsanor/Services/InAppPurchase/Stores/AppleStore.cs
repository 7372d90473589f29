/*
 * Drives App Store purchases through an INativeAppleStore bridge and keeps purchases that are not
 * yet finished in a table keyed by product id. Initialize must come first, since every failure
 * report goes to the callback it stores. A product id with a pending transaction cannot be bought
 * again until FinishTransaction removes it and hands its transaction id to the bridge.
 */
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase.Configuration;

namespace Alsanor.Services.InAppPurchase.Stores
{
    /// <summary>
    /// App Store purchases through the native iOS bridge. A purchase stays pending until
    /// FinishTransaction hands its transaction back to the bridge.
    /// </summary>
    public class AppleStore : IUnityStore, IAppleStoreConfiguration
    {
        private readonly INativeAppleStore _nativeStore;
        private readonly Dictionary<string, Transaction> _pendingTransactions = new Dictionary<string, Transaction>();
        private IStoreCallback _storeCallback;
        private string _applicationUserName = string.Empty;
        private bool _verboseLogging;

        public AppleStore(INativeAppleStore nativeStore)
        {
            _nativeStore = nativeStore;
        }

        public IAppleStoreConfiguration SetApplicationUserName(string value)
        {
            _applicationUserName = value;
            return this;
        }

        public IAppleStoreConfiguration EnableVeboseLogging()
        {
            _verboseLogging = true;
            return this;
        }

        /// <summary>
        /// Verbose logging is passed on only here, so EnableVeboseLogging takes effect only if
        /// called before Initialize.
        /// </summary>
        public void Initialize(IStoreCallback callback)
        {
            _storeCallback = callback;
            _nativeStore.SetGameObjectName(AlsanorPurchasing.CompanionGameObjectName);
            _nativeStore.SetVerboseLogging(_verboseLogging);
        }

        public void RetrieveProducts(string[] products)
        {
            // When the device cannot make payments the setup fails with PurchasingUnavailable and
            // no products are requested.
            if (!_nativeStore.CanMakePayments())
            {
                _storeCallback.OnSetupFailed(InitializationFailureReason.PurchasingUnavailable);
                return;
            }
            _nativeStore.GetProducts(products, products.Length);
        }

        public void Purchase(string productId, string developerPayload)
        {
            if (_pendingTransactions.ContainsKey(productId))
            {
                _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
                {
                    reason = PurchaseFailureReason.ExistingPurchasePending,
                    productId = productId,
                    message = "trying to purchase a transaction that is already pending"
                });
                return;
            }
            // Each payment asks for a quantity of one, tagged with the user name set through
            // SetApplicationUserName, which is empty by default.
            _nativeStore.AddPayment(productId, 1, _applicationUserName);
        }

        public void FinishTransaction(string productId)
        {
            Transaction transaction;
            if (!_pendingTransactions.TryGetValue(productId, out transaction))
            {
                _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
                {
                    reason = PurchaseFailureReason.UnknownTransaction,
                    productId = productId,
                    message = "trying to finish a transaction that is not pending"
                });
                return;
            }
            _pendingTransactions.Remove(productId);
            _nativeStore.FinishTransaction(transaction.transactionId);
            _storeCallback.OnTransactionConsumed(productId);
        }

        public void RefreshProductsAndTransactions()
        {
            // The pending transactions are copied first, because re-reporting one can reach
            // FinishTransaction when the listener completes it. That call removes the transaction
            // from the dictionary while this loop would still be enumerating it.
            foreach (var transaction in new List<Transaction>(_pendingTransactions.Values))
            {
                _storeCallback.OnPurchaseSucceeded(transaction);
            }
        }
    }
}
