/*
 * Android native billing bridge: Initialize takes product ids, a companion GameObject name and a
 * public key, then purchases, consumption, product queries and logging switches follow.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
	
public interface IAndroidNativeStore
{
    void ConsumePurchase(string productId);
    void MakePurchase(string productId);
    void Initialize(string[] productIds, string companionGameObjectName, string publicKey);
    GooglePlayStore.QueryState GetProductQueryState();
    string GetProductData(string productId);
    void SetForceInfoLog(bool status);
    void RefreshProductsAndTransactions();
    void SetRelayLoggingToUnity(bool status);
}

}
