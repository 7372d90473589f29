using System.Collections.Generic;
using LogType=UnityEngine.LogType;

namespace Alsanor.Services.InAppPurchase
{
    /// <summary>
    /// Reasons why a purchase might fail.
    /// </summary>
    public enum PurchaseFailureReason
    {
        /// <summary>
        /// Purchasing is unavailable to the user.
        /// </summary>
        PurchasingUnavailable,

        /// <summary>
        /// A purchase is already pending.
        /// </summary>
        ExistingPurchasePending,

        /// <summary>
        /// The product ID was not recognized.
        /// </summary>
        ProductUnavailable,

        /// <summary>
        /// The signature of a purchase is invalid.
        /// </summary>
        SignatureInvalid,

        /// <summary>
        /// The user intentionally canceled the purchase flow.
        /// </summary>
        UserCancelled,

        /// <summary>
        /// The payment failed for some other reason which is not currently captured.
        /// </summary>
        PaymentDeclined,

        /// <summary>
        /// The transaction was not recognized to have been previously recorded.
        /// </summary>
        UnknownTransaction,

        /// <summary>
        /// The reason for failure is unknown. This can be because we just don't know about the error yet or
        /// because the purchase was not initiated by us at all.
        /// </summary>
        Unknown,

        /// <summary>
        /// The server side validation failed; the purchase can be retried later.
        /// </summary>
        ServerSideValidationFailedTryAgainLater
    }

    /// <summary>
    /// Channel through which a store reports products, purchase results and setup failures back.
    /// </summary>
    public interface IStoreCallback
    {
        void OnProductsRetrieved(List<Product> products);
        void OnPurchaseFailed(PurchaseFailureDescription desc);
        /// <summary>
        /// Called with the transaction of a purchase that succeeded.
        /// </summary>
        void OnPurchaseSucceeded(Transaction transaction);
        /// <summary>
        /// Called when the store cannot be set up, with the reason.
        /// </summary>
        void OnSetupFailed(InitializationFailureReason reason);

        void OnLogNativeMessage(LogType type, string message);
        void OnPurchaseDeferred(string productId);
        /// <summary>
        /// Called with the product id once a consumable purchase has been consumed.
        /// </summary>
        void OnTransactionConsumed(string productId);
    }
}
