/*
 * Implements IUnityStore for Google Play by driving an IAndroidNativeStore and turning native
 * string messages, forwarded by GooglePlayStoreBehaviour, into IStoreCallback calls. Set the
 * public key and logging flags first; Initialize then stores the callback and applies the logging
 * flags, and RetrieveProducts starts the native side. A purchase runs PaymentSucceeded, which
 * records it as pending, then FinishTransaction, which asks the native side to consume it, then
 * TransactionSucceeded, which clears it. The pending dictionary, keyed by product id, allows one
 * open purchase per product.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Services.InAppPurchase.Configuration;
using Alsanor.ThreadSafe.Async;
using Debug = UnityEngine.Debug;

namespace Alsanor.Services.InAppPurchase.Stores
{
    public class GooglePlayStore : IUnityStore, IGooglePlayConfiguration
    {
        /// <summary>
        /// Numbering starts at -1, so InProgress is 0, Success 1, LessThanExpected 2,
        /// PaymentIsDisabled 3 and Failed 4. These must match the ints the native
        /// GetProductQueryState returns.
        /// </summary>
        public enum QueryState
        {
            NotInitialized = -1,
            InProgress,
            Success,
            LessThanExpected,
            PaymentIsDisabled,
            Failed
        }

        private readonly IAndroidNativeStore _androidNativeStore;
        private IStoreCallback _storeCallback;

        /// <summary>
        /// Passed to the native side in RetrieveProducts. It is still null there if SetPublicKey
        /// was never called.
        /// </summary>
        internal string _publicKey;
        private bool _verboseLogging = false;
        private bool _loggingRelay = false;

        /// <summary>
        /// Keyed by product id. A second PaymentSucceeded for the same product replaces the earlier
        /// transaction.
        /// </summary>
        private Dictionary<string, Transaction> pendingTransactions = new Dictionary<string, Transaction>();

        public GooglePlayStore(IAndroidNativeStore androidNativeStore = null)
        {
            // A null argument falls back to the real Java-backed store, so tests can pass a fake
            // one instead.
            _androidNativeStore = androidNativeStore ?? new AndroidNativeStore();
        }

        public IGooglePlayConfiguration SetPublicKey(string key)
        {
            _publicKey = key;
            return this;
        }

        public IGooglePlayConfiguration EnableVeboseLogging()
        {
            // Only sets a flag that Initialize applies, so enabling it after Initialize has no
            // effect on the native side.
            _verboseLogging = true;
            return this;
        }

        public  IGooglePlayConfiguration EnableRelayLoggingToUnity()
        {
            _loggingRelay = true;
            return this;
        }

        /// <summary>
        /// See IUnityStore
        /// </summary>
        /// <param name="callback">the callback that will be used by methods on this interface</param>
        public void Initialize(IStoreCallback callback)
        {
            // Every native message handler below calls through this field, so Initialize must run
            // before any native result arrives.
            _storeCallback = callback;

            if (_verboseLogging)
            {
                _androidNativeStore.SetForceInfoLog(true);
            }

            if (_loggingRelay)
            {
                _androidNativeStore.SetRelayLoggingToUnity(true);
            }
        }

        public void RefreshProductsAndTransactions()
        {
            _androidNativeStore.RefreshProductsAndTransactions();
        }

        public void FinishTransaction(string productId)
        {
            // Only ids recorded by PaymentSucceeded can be consumed. The entry stays pending until
            // TransactionSucceeded confirms the consume.
            if (pendingTransactions.ContainsKey(productId))
            {
                _androidNativeStore.ConsumePurchase(productId);
            }
            else
            {
                _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
                {
                    reason = PurchaseFailureReason.UnknownTransaction,
                    productId = productId,
                    message = "trying to consume a transaction that is not pending"
                });
            }
        }

        public void Purchase(string productId, string developerPayload)
        {
            // Refuses a new purchase while an earlier purchase of the same product is still
            // unconsumed.
            if (pendingTransactions.ContainsKey(productId))
            {
                _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
                {
                    reason = PurchaseFailureReason.ExistingPurchasePending,
                    productId = productId,
                    message = "trying to purchase a transaction that is already pending"
                });
                return;
            }
            _androidNativeStore.MakePurchase(productId);
        }

        public void RetrieveProducts(string[] products)
        {
            // The companion object name tells the native side which GameObject to send results to.
            _androidNativeStore.Initialize(products, AlsanorPurchasing.CompanionGameObjectName, _publicKey);
        }

        public void ProductsLoaded(string productIds)
        {
            // The query state is checked first. Failed maps to AppNotKnown and PaymentIsDisabled
            // to PurchasingUnavailable. Any other state, including InProgress and
            // LessThanExpected, goes on and fails only if the id list is null or empty.
            var query = getInternalQueryState();
            switch (query)
            {
                case QueryState.Failed:
                    _storeCallback.OnSetupFailed(InitializationFailureReason.AppNotKnown);
                    return;
                case QueryState.PaymentIsDisabled:
                    _storeCallback.OnSetupFailed(InitializationFailureReason.PurchasingUnavailable);
                    return;
                default:
                    if (string.IsNullOrEmpty(productIds))
                    {
                        _storeCallback.OnSetupFailed(InitializationFailureReason.NoProductsAvailable);
                        return;
                    }
                    break;
            }

            // The ids arrive pipe-separated; for example "a|b" gives two separate product lookups
            // on the native side.
            _storeCallback.OnProductsRetrieved(GetProductsFromIds(productIds));
        }

        public void PaymentSucceeded(string purchaseJson)
        {
            Transaction transaction = getTransaction(purchaseJson);
            // The transaction is recorded as pending before the listener is notified, so the
            // listener may call FinishTransaction from inside OnPurchaseSucceeded.
            pendingTransactions[transaction.productId] = transaction;
            _storeCallback.OnPurchaseSucceeded(transaction);
        }

        public void TransactionSucceeded(string productId)
        {
            // The listener is notified before removal, so during OnTransactionConsumed the product
            // still counts as pending and a Purchase of it is rejected.
            _storeCallback.OnTransactionConsumed(productId);
            pendingTransactions.Remove(productId);
        }

        public void TransactionCancelled(string productId)
        {
            // Despite the parameter name, the argument is a JSON object whose "message" and "sku"
            // fields fill the failure description.
            var failureDescription = JSON.Deserialize(productId);
            _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
            {
                message = failureDescription.GetString("message"),
                productId = failureDescription.GetString("sku"),
                reason = PurchaseFailureReason.UserCancelled
            });
        }

        public void TransactionFailed(string productIdAndErrorCode)
        {
            var failureDescription = JSON.Deserialize(productIdAndErrorCode);
            _storeCallback.OnPurchaseFailed(new PurchaseFailureDescription
            {
                message = failureDescription.GetString("message"),
                productId = failureDescription.GetString("sku"),
                reason = PurchaseFailureReason.Unknown
            });
        }

        public void LogNativeMessage(UnityEngine.LogType type, string message)
        {
            _storeCallback.OnLogNativeMessage(type, message);
        }

        private QueryState getInternalQueryState()
        {
            return _androidNativeStore.GetProductQueryState();
        }

        private Transaction getTransaction(string purchaseJson)
        {
            // The purchase JSON holds a "rawData" string that is itself JSON and is parsed a
            // second time. The unparsed rawData string is also kept as the receipt.
            var native = JSON.Deserialize(purchaseJson);
            var rawData = JSON.Deserialize(native["rawData"]);

            var transaction = new Transaction
            {
                productId = rawData["productId"],
                transactionId = rawData["orderId"],
                receiptInBase64 = native["rawData"],
                signature = native["signature"],
                storeId = StoreId.GooglePlayStore
            };

            // When there is no orderId, an id is built from purchaseTime followed by the product
            // id; for example "12345" and "coins" give "12345coins".
            if (string.IsNullOrEmpty(transaction.transactionId))
            {
                var paymentTimeKey = (string)rawData["purchaseTime"] + transaction.productId;
                transaction.transactionId = paymentTimeKey;
            }

            var product = GetProductById(transaction.productId);
            // Guards against an override of productFromJsonString returning null; in that case the
            // tracking data is left empty.
            if (product != null)
            {
                // Uses an en-US culture with no group separator, so the price is written with a
                // dot decimal and no thousands separator on any device; for example 1234.5 becomes
                // "1234.5".
                var en_us_provider = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                en_us_provider.NumberFormat.NumberGroupSeparator = string.Empty;
                
                transaction.trackingData["price"] = product.priceAmount.ToString(en_us_provider);
                transaction.trackingData["currency"] = product.currencyCode;
                transaction.trackingData["price_currency_code"] = product.currencyCode;
                transaction.trackingData["price_amount_micros"] = product.priceAmountMicros.ToString();
            }

            return transaction;
        }

        protected virtual Product productFromJsonString(string jsonData)
        {
            var jsonObject = JSON.Deserialize(jsonData);

            // Falls back to "0" when the native data has no micros field, which gives a price
            // amount of 0.
            var priceMicros = "0";

            if (jsonObject.HasKey("price_amount_micros"))
            {
                priceMicros = jsonObject["price_amount_micros"].AsString();
            }

            var product = new Product
            {
                currencyCode = jsonObject["price_currency_code"],
                productId = jsonObject["productId"],
                title = jsonObject["title"],
                description = jsonObject["description"],
                priceText = jsonObject["price"],
                priceAmountMicros = priceMicros,
                priceAmount = float.Parse(priceMicros) / 1000000f,
            };
            return product;
        }

        private Product GetProductById(string productId)
        {
            var productData = _androidNativeStore.GetProductData(productId);
            var product = productFromJsonString(productData);
            return product;
        }

        private List<Product> GetProductsFromIds(string productIds)
        {
            var ids = SplitIds(productIds);
            return ids.Select(GetProductById).ToList();
        }

        private string[] SplitIds(string productsIdsString)
        {
            // Null or empty input yields an empty array, so no products are looked up.
            string[] ids = new string[0];
            if (!string.IsNullOrEmpty(productsIdsString))
            {
                ids = productsIdsString.Split('|');
            }
            return ids;
        }

    }
}
