/*
 * Declares the in-app payment service contract and the ProductConfigType categories it reports for
 * each product id. A purchase goes through BuyProduct, which takes tracking data and three
 * callbacks: success with a string, failure with a PurchaseFailureReason, and suspected fraud. A
 * listener is attached through SetListener, and the extended lives product comes back as the
 * Alsanor product type rather than the UnityEngine.Purchasing one.
 */
using System;
using UnityEngine.Purchasing;

namespace fenlevio.application
{
    public interface IPaymentService : IInjectable
    {
        bool IsSafeToShop { get; }

        void TryInitialize();
        void SetListener(IPaymentServiceListener listener);
        void Reset();

        ProductCollection GetProducts();

        void BuyProduct(string productId, PaymentFlowTrackingData flowTrackingData, Action<string> onSuccess, Action<PurchaseFailureReason> onFailure, Action onFraudSuspected);

        ProductConfigType GetProductConfigType( string productId );

        /// <summary>
        /// The store's extended lives product, or null when the store has none.
        /// </summary>
        Alsanor.Services.InAppPurchase.Product GetExtendedLivesProduct();

        void OnShopRootClose();
    }

    public enum ProductConfigType
    {
        Unknown = 0,
        Coins = 1,
        Offer = 2,
        PiggyBank = 3,
        DailyDeal = 4,
    }
}
