namespace Alsanor.Services.InAppPurchase
{
    /// <summary>
    /// What a store reports when a purchase fails.
    /// </summary>
    public class PurchaseFailureDescription
    {
        public PurchaseFailureReason reason;
        public string productId;
        public string message;
    }

    /// <summary>
    /// A purchase that went through, handed to IStoreListener.ProcessPurchase.
    /// </summary>
    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct, Transaction transaction)
        {
            this.purchasedProduct = purchasedProduct;
            this.transaction = transaction;
        }

        public readonly Product purchasedProduct;
        public readonly Transaction transaction;
    }

    /// <summary>
    /// A purchase that failed, handed to IStoreListener.OnPurchaseFailed.
    /// </summary>
    public class PurchaseFailedEventArgs
    {
        public PurchaseFailedEventArgs(Product purchasedProduct, PurchaseFailureReason reason, string message)
        {
            this.purchasedProduct = purchasedProduct;
            this.reason = reason;
            this.message = message;
        }

        public readonly Product purchasedProduct;
        public readonly PurchaseFailureReason reason;
        public readonly string message;
    }
}
