using System;

namespace Alsanor.Services.InAppPurchase.Integration
{
    /// <summary>
    /// Store listener that processes purchases asynchronously.
    /// </summary>
    public interface IStoreListenerAsync : IStoreListener
    {
        /// <summary>
        /// Returns an Action instead of a result so the purchase can be finished later.
        /// </summary>
        Action ProcessPurchaseAsync(PurchaseEventArgs e);
    }
}
