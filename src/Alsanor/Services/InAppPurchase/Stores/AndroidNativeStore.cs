/*
 * Wraps two Java classes through Unity's AndroidJavaClass. Static calls on the bridge class handle
 * initialization, purchasing, consuming, refreshing and product or query-state lookups. Static
 * fields on the helper class switch the two logging options. The interface lets GooglePlayStore
 * take a substitute implementation through its constructor.
 */
using UnityEngine;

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

    public class AndroidNativeStore: IAndroidNativeStore {

        /// <summary>
        /// Both Java classes are resolved when an instance is constructed, so this type should be
        /// created only where those Android classes exist.
        /// </summary>
        private AndroidJavaClass androidNative = new AndroidJavaClass("com.alsanor.androidstore.UnityBridge");
        private AndroidJavaClass iabHelper = new AndroidJavaClass("com.alsanor.androidstore.utils.IabHelper");
        
        public void ConsumePurchase (string productId)
        {
            androidNative.CallStatic("ConsumePurchase", productId);
        }

        public void MakePurchase(string productId)
        {
            androidNative.CallStatic("MakePurchase", productId);
        }

        public void Initialize (string[] productIds, string companionGameObjectName, string publicKey)
        {
            androidNative.CallStatic("Initialize", productIds, companionGameObjectName, publicKey);
        }

        public GooglePlayStore.QueryState GetProductQueryState()
        {
            // The native int is cast straight to the enum, so it must follow the enum's numbering:
            // -1 is NotInitialized, 0 is InProgress, and so on up to 4 for Failed.
            return (GooglePlayStore.QueryState)androidNative.CallStatic<int>("GetProductQueryState");
        }

        public string GetProductData(string productId)
        {
            var data = androidNative.CallStatic<string>("GetProductData", productId);
            return data;
        }

        public void SetForceInfoLog(bool status)
        {
            iabHelper.SetStatic("ForceInfoLog", status);
        }

        public void RefreshProductsAndTransactions ()
        {
            // A refresh is carried out by calling the native Restart method.
            androidNative.CallStatic("Restart");
        }

        public void SetRelayLoggingToUnity(bool status)
        {
            iabHelper.SetStatic("RelayLogMessagesToUnity", status);
        }
    }
}
