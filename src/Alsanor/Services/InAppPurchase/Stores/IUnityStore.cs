/// <summary>
/// A Unity store implementation provides functionality that targets a
/// particular store. Applications can use another scripting layer like IAPs to
/// make use of that functionality in a store independent way. For example an IAP
/// can call RequestProductDetails on a store provided the store adheres to the
/// interface.
///
/// Stores communicate back through the IStoreCallback interface.
/// </summary>
/// 
namespace Alsanor.Services.InAppPurchase.Stores
{
/// <summary>
/// Store-specific implementation that reports its results through the callback passed to
/// Initialize.
/// </summary>
public interface IUnityStore
{
    /// <summary>
    /// Finishes a transaction by product id.
    /// </summary>
    void FinishTransaction(string productId);

    void Purchase(string productId, string developerPayload);

    void RetrieveProducts(string[] products);

    /// <summary>
    /// Stores the callback that later receives products and purchase results.
    /// </summary>
    void Initialize(IStoreCallback callback);

    void RefreshProductsAndTransactions();
}

}
