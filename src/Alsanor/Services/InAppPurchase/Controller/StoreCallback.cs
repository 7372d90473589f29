/*
 * Passes a store's reports on to the game's IStoreListener and keeps the StoreController's product
 * list current, so later callbacks can look products up by id; a purchase the listener marks
 * Complete is finished with the store at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Services.InAppPurchase.Controller
{
    /// <summary>
    /// Turns the store's reports into listener calls: the first product list initializes the
    /// listener, a purchase the listener completes is confirmed to the store at once.
    /// </summary>
    public class StoreCallback : IStoreCallback
    {
        private readonly StoreController _controller;
        private readonly IStoreListener _listener;
        private bool _initialized;

        public StoreCallback(StoreController controller, IStoreListener listener)
        {
            _controller = controller;
            _listener = listener;
        }

        public void OnProductsRetrieved(List<Product> products)
        {
            // The list is replaced on every report, even after initialization; null becomes an
            // empty list so FindProduct never sees null.
            _controller.Products = products ?? new List<Product>();
            if (_initialized)
            {
                return;
            }
            // An empty first list reports NoProductsAvailable but leaves _initialized false, so a
            // later non-empty list can still initialize the listener.
            if (_controller.Products.Count == 0)
            {
                _listener.OnInitializedFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            _initialized = true;
            _listener.OnInitialized(_controller);
        }

        public void OnPurchaseFailed(PurchaseFailureDescription desc)
        {
            _listener.OnPurchaseFailed(new PurchaseFailedEventArgs(_controller.FindProduct(desc.productId), desc.reason,
                desc.message));
        }

        public void OnPurchaseSucceeded(Transaction transaction)
        {
            var product = _controller.FindProduct(transaction.productId);
            var result = _listener.ProcessPurchase(new PurchaseEventArgs(product, transaction));
            // The product is null when its id is not in the current list; the listener still gets
            // the purchase, but only a found product marked Complete is confirmed, and anything
            // else stays pending with the store.
            if (result == PurchaseProcessingResult.Complete && product != null)
            {
                _controller.ConfirmPendingPurchase(product);
            }
        }

        public void OnSetupFailed(InitializationFailureReason reason)
        {
            _listener.OnInitializedFailed(reason);
        }

        public void OnLogNativeMessage(LogType type, string message)
        {
            _listener.OnLogNativeMessage(type, message);
        }

        public void OnPurchaseDeferred(string productId)
        {
            _listener.OnPurchaseDeferred(productId);
        }

        public void OnTransactionConsumed(string productId)
        {
        }
    }
}
