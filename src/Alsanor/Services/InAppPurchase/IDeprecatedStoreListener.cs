/*
 * Single callback that receives the product id of a succeeded transaction.
 */
namespace Alsanor.Services.InAppPurchase
{
    public interface IDeprecatedStoreListener
    {
        void OnTransactionSucceeded(string productId);
    }
}
