/*
 * Sets up in-app purchasing. Initialize creates one persistent companion GameObject and asks the
 * configuration builder for a store. For an Apple or Google Play store it attaches the matching
 * MonoBehaviour to that GameObject and points it at the store, so messages the behaviour receives
 * reach the store. It then wraps the store and the listener in a StoreController and
 * StoreCallback, initializes the store with that callback and only then requests the configured
 * products. Product and Transaction are plain data carried between stores and callbacks, and the
 * logging utility switches verbose logging on the Android helper class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Lambda.Data;
using Alsanor.Services.InAppPurchase.Configuration;
using Alsanor.Services.InAppPurchase.Controller;
using Alsanor.Services.InAppPurchase.Stores;
using Alsanor.ThreadSafe.Async;
using Debug = UnityEngine.Debug;

namespace Alsanor.Services.InAppPurchase
{
    public static class AlsanorPurchasing
    {
        public const string CompanionGameObjectName = "PaymentGameObject";

        /// <summary>
        /// Static and shared by every Initialize call. It is created once and kept across scene
        /// loads, so a repeated Initialize reuses it and its store behaviours.
        /// </summary>
        private static GameObject _companionGameObject;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder cb)
        {
            Alsanor.ThreadSafe.Unity3D.Init();
            if (_companionGameObject == null)
            {
                _companionGameObject = new GameObject(CompanionGameObjectName);
                // Without this, a scene change would destroy the object and its store behaviour.
                // GooglePlayStore hands the object's name to the native side in RetrieveProducts.
                Object.DontDestroyOnLoad(_companionGameObject);
            }

            IUnityStore store = cb.InstantiateStore();
            if(store is AppleStore)
            {
                var appStoreBehaviour = GetOrCreateStoreBehaviour<AppleStoreBehaviour>();
                // Overwrites any store reference from an earlier Initialize, so the behaviour
                // always forwards to the newest store.
                appStoreBehaviour.store = (AppleStore) store;
            }
            else if(store is GooglePlayStore)
            {
                var googlePlayStoreBehaviour = GetOrCreateStoreBehaviour<GooglePlayStoreBehaviour>();
                googlePlayStoreBehaviour.store = (GooglePlayStore)store;
            }
            else
            {
                // other store setup
            }

            var storeController = new StoreController(store);
            var callback = new StoreCallback(storeController, listener);

            // Must come before RetrieveProducts. Store result handlers such as
            // GooglePlayStore.ProductsLoaded dereference the callback that Initialize sets.
            store.Initialize(callback);
            store.RetrieveProducts(cb.products.ToArray());
        }

        /// <summary>
        /// Returns the first existing component of type T on the companion object, or adds one if
        /// there is none. Repeated initialization therefore never stacks duplicate behaviours.
        /// </summary>
        private static T GetOrCreateStoreBehaviour<T>() where T: Component
        {
            T storeBehaviour;
            if (_companionGameObject.GetComponents<T>().Length == 0)
            {
                storeBehaviour = _companionGameObject.AddComponent<T>();
            }
            else
            {
                storeBehaviour = _companionGameObject.GetComponents<T>()[0];
            }
            return storeBehaviour;
        }
    }

    public class Product
    {
        public string productId;
        public string title;
        public string description;
        public float priceAmount;
        public string currencyCode;
        public string priceText;
        public string priceAmountMicros;
    }

    public class Transaction {

        public StoreId storeId;

        public string transactionId;
        public string productId;
        public string receiptInBase64;
        public string signature;

        /// <summary>
        /// Starts empty. GooglePlayStore adds price and currency entries only when it can look up
        /// the purchased product.
        /// </summary>
        public Dictionary<string, object> trackingData = new Dictionary<string, object>();
    }

    public static class AlsanorPurchasingLoggingUtil
    {
        private static bool __verboseLogging = false;

        public static bool VerboseLogging
        {
            get
            {
                return __verboseLogging;
            }
            // SetVerboseLogging runs before the field is assigned, so it compares against the old
            // value and reaches Android only when the value actually changes.
            set
            {
                SetVerboseLogging(value);
                __verboseLogging = value;
            }
        }

        static void SetVerboseLogging(bool verbose)
        {
            if(__verboseLogging != verbose)
            {
                SetAndroidVerboseLogging(verbose);
            }
        }

        static void SetAndroidVerboseLogging(bool value)
        {
            // Uses Unity's Java bridge, so it has an effect only when running on Android.
            AndroidJavaClass androidNative = new AndroidJavaClass("com.alsanor.androidstore.utils.IabHelper");
            androidNative.SetStatic("ForceInfoLog", value);
        }
    }
}
