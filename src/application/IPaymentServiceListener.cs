/*
 * Listener contract that applies a validated purchase, given a product id and a transaction id,
 * and returns a bool.
 */
namespace fenlevio.application
{
    using UnityEngine.Purchasing;

    public interface IPaymentServiceListener : IInjectable
    {
        bool ApplySuccessfullyValidatedPurchase(string productId, string transactionId);
    }
}
