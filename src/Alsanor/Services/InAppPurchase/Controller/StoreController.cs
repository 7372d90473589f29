/*
 * Forwards purchases, confirmations and refreshes to one IUnityStore by product id and holds the
 * product list that StoreCallback fills.
 */
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase.Stores;

namespace Alsanor.Services.InAppPurchase.Controller
{
    /// <summary>
    /// The game's handle on the store: purchases and confirmations go straight to it.
    /// </summary>
    public class StoreController : IStoreController
    {
        private readonly IUnityStore _store;

        public StoreController(IUnityStore store)
        {
            _store = store;
            Products = new List<Product>();
        }

        /// <summary>
        /// Starts empty and is replaced whole by StoreCallback.OnProductsRetrieved.
        /// </summary>
        public List<Product> Products { get; set; }

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product.productId);
        }

        /// <summary>
        /// The store always gets an empty developer payload from here.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            _store.Purchase(productId, string.Empty);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            _store.FinishTransaction(product.productId);
        }

        public void ReinitializeProductsAndTransactions()
        {
            _store.RefreshProductsAndTransactions();
        }

        /// <summary>
        /// Returns null when no product has that id, since List.Find yields the default.
        /// </summary>
        internal Product FindProduct(string productId)
        {
            return Products.Find(p => p.productId == productId);
        }
    }
}
