/*
 * Simulates a store in memory from a fixed product list, without any platform store. Except
 * Initialize and SetProducts, each operation runs its work through Async.StartOnMainThread, so
 * listener callbacks arrive later rather than inside the call. Purchases stay pending per product
 * id until FinishTransaction, and RefreshProductsAndTransactions reports them again.
 */
using System;
using System.Collections.Generic;
using Alsanor.Lambda.Data;
using Alsanor.Services.InAppPurchase.Configuration;
using Alsanor.Services.InAppPurchase.Stores;
using Alsanor.ThreadSafe.Async;

namespace Alsanor.Services.InAppPurchase
{
    internal class StubStore : IUnityStore, IStubStoreConfiguration
    {
        private IStoreCallback _callback;
        /// <summary>
        /// Set through SetProducts. Purchase dereferences it, so it must be set before a purchase
        /// runs.
        /// </summary>
        private List<Product> _products;
        private Dictionary<string, Transaction> pendingTransactions = new Dictionary<string, Transaction>();

        public IStubStoreConfiguration SetProducts(List<Product> products)
        {
            _products = products;
            return this;
        }

        public void FinishTransaction(string productId)
        {
            new Async<Unit>(() =>
            {
                // An id that is not pending is ignored without any callback, unlike
                // GooglePlayStore, which reports a failure.
                if (pendingTransactions.ContainsKey(productId))
                {
                    pendingTransactions.Remove(productId);
                    _callback.OnTransactionConsumed(productId);
                }
                return Unit.Default;
            }).StartOnMainThread();
        }

        public void Purchase(string productId, string developerPayload)
        {
            new Async<Unit>(() =>
            {
                var product = _products.Find(p => p.productId == productId);
                if (product == null)
                {
                    _callback.OnPurchaseFailed(new PurchaseFailureDescription
                    {
                        message = "Product not available",
                        productId = productId,
                        reason = PurchaseFailureReason.ProductUnavailable
                    });
                }
                else
                {
                    Transaction transaction = new Transaction();
                    transaction.productId = productId;
                    transaction.storeId = StoreId.UnknownStore;
                    // Each simulated purchase gets a fresh random GUID as its id and an
                    // UnknownStore id, and carries no receipt or signature.
                    transaction.transactionId = Guid.NewGuid().ToString();
                    // There is no already-pending check, so a repeat purchase of the same product
                    // replaces the earlier transaction.
                    pendingTransactions[transaction.productId] = transaction;
                    _callback.OnPurchaseSucceeded(transaction);
                }
               
                return Unit.Default;
            }).StartOnMainThread();
        }

        public void RetrieveProducts(string[] products)
        {
            new Async<Unit>(() =>
            {
                // Ignores the requested ids and returns the whole configured list.
                _callback.OnProductsRetrieved(_products);
                return Unit.Default;
            }).StartOnMainThread();
        }


        public void Initialize(IStoreCallback callback)
        {
            _callback = callback;
        }

        public void RefreshProductsAndTransactions()
        {
            new Async<Unit>(() =>
            {
                _callback.OnProductsRetrieved(_products);
                // Reports each unconsumed purchase as succeeded again, giving the listener another
                // chance to finish it.
                foreach (var transaction in pendingTransactions.Values)
                {
                    _callback.OnPurchaseSucceeded(transaction);
                }
                return Unit.Default;
            }).StartOnMainThread();
        }
    }
}
