/*
 * Receives native messages by method name on the companion GameObject and hands each one to the
 * linked GooglePlayStore. The store field must be set first, which AlsanorPurchasing.Initialize
 * does. Native log messages arrive as JSON with "level" and "message" fields, and the level is
 * mapped from an Android log priority to a Unity LogType.
 */
using UnityEngine;
using Alsanor.Foundation.Json;
using Debug = UnityEngine.Debug;

namespace Alsanor.Services.InAppPurchase.Stores
{
    public class GooglePlayStoreBehaviour: MonoBehaviour
    {
        public GooglePlayStore store;
        
        private void Awake()
        {
            Object.DontDestroyOnLoad(transform.gameObject);
        }

        public void ProductsLoaded(string productsIds)
        {
            store.ProductsLoaded(productsIds);
        }
            
        public void PaymentSucceeded(string purchaseJson)
        {
            store.PaymentSucceeded(purchaseJson);
        }
            
        public void TransactionSucceeded(string productId)
        {
            store.TransactionSucceeded(productId);
        }
            
        public void TransactionCancelled(string productId)
        {
            store.TransactionCancelled(productId);
        }
            
        public void TransactionFailed(string productIdAndErrorCode)
        {
            store.TransactionFailed (productIdAndErrorCode);
        }

        public void LogNativeMessage(string message)
        {
            var logMessage = JSON.Deserialize(message);
            store.LogNativeMessage(AndroidLogLevelToUnityLogType(logMessage.GetInt("level")), 
                logMessage.GetString("message"));
        }

        /// <summary>
        /// Uses Android log priority numbers: 7 maps to Assert, 6 to Error, 5 to Warning, and 2, 3,
        /// 4 and any unknown value map to Log.
        /// </summary>
        private LogType AndroidLogLevelToUnityLogType(int androidLogLevel)
        {
            switch (androidLogLevel)
            {
                case 7: return LogType.Assert; //support for wtf log level. https://developer.android.com/reference/android/util/Log.html#wtf%28java.lang.String,%20java.lang.Throwable%29
                case 3: return LogType.Log; //Debug
                case 6: return LogType.Error; //Error
                case 4: return LogType.Log; //Info
                case 2: return LogType.Log; //Verbose
                case 5: return LogType.Warning; //warning
                default: return LogType.Log;
            }
        }
    }
}
