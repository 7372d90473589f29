/*
 * Apple native store bridge: a payment capability check, payments with quantity and user name,
 * finishing transactions, lookups by id, and GameObject and logging setup.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
public interface INativeAppleStore
{
    bool CanMakePayments();

    void AddPayment(string productId, int quantity, string appUserName);
    void FinishTransaction(string transactionId);
    void GetProducts(string[] productIds, int count);

    string ProductForId(string productId);
    string TransactionDataForId(string transactionId);

    void SetGameObjectName(string gameObjectName);
    void SetVerboseLogging(bool b);
}
}
