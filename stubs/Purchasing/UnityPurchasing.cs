// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing, StandardPurchasingModule, ConfigurationBuilder and a local store
// that gives the products asked for and answers every purchase unpaid (PaymentDeclined); only a test's own call may approve one.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>Initialization completes on the next frame with the products the builder holds.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }
            var controller = new LocalStoreController(listener, builder);
            ServiceStandIns.NextFrame.Run(controller.CompleteInitialization);
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule _instance;
        private static readonly HashSet<string> _approvedProductIds = new HashSet<string>(StringComparer.Ordinal);

        static StandardPurchasingModule()
        {
            // A test's approvals and module settings do not outlive PlayerLoop.Reset.
            PlayerLoop.resetHooks += () =>
            {
                _instance = null;
                lock (_approvedProductIds)
                {
                    _approvedProductIds.Clear();
                }
            };
        }

        private StandardPurchasingModule()
        {
        }

        /// <summary>
        /// Setting these changes nothing in this stub; in Unity IAP they switch purchasing to its
        /// fake store and that store's dialog.
        /// </summary>
        public bool useFakeStoreAlways { get; set; }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }
            return _instance;
        }

        /// <summary>
        /// Test hook: the next InitiatePurchase of this product id is paid and handed to ProcessPurchase with a receipt.
        /// Nothing but a test calls this; without it every purchase fails as unpaid.
        /// </summary>
        public static void TestApprovePurchase(string productId)
        {
            lock (_approvedProductIds)
            {
                _approvedProductIds.Add(productId);
            }
        }

        internal static bool TakeApproval(string productId)
        {
            lock (_approvedProductIds)
            {
                return _approvedProductIds.Remove(productId);
            }
        }
    }

    public class ConfigurationBuilder
    {
        private readonly HashSet<ProductDefinition> _products = new HashSet<ProductDefinition>();
        private readonly Dictionary<Type, IStoreConfiguration> _configurations = new Dictionary<Type, IStoreConfiguration>();

        private ConfigurationBuilder(IPurchasingModule module)
        {
            this.module = module;
        }

        internal IPurchasingModule module { get; private set; }

        public HashSet<ProductDefinition> products
        {
            get { return _products; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Modules after the first are ignored here, unlike Unity IAP, which builds its store
            // from every module passed in.
            return new ConfigurationBuilder(first);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Store ids are looked up under this stub's store name, fake, where Unity IAP uses the
            // current platform store's name; with no entry for that name, the plain id is used.
            string storeSpecificId = storeIDs == null ? id : storeIDs.SpecificIDForStore(LocalStoreController.StoreName, id);
            _products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            IStoreConfiguration configuration;
            if (!_configurations.TryGetValue(typeof(T), out configuration))
            {
                configuration = new LocalStoreConfiguration();
                _configurations[typeof(T)] = configuration;
            }
            return (T)configuration;
        }
    }

    internal class LocalStoreConfiguration : IGooglePlayConfiguration
    {
        internal string publicKey;

        public void SetPublicKey(string key)
        {
            publicKey = key;
        }
    }

    internal class LocalStoreExtensions : IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>
        /// Restores nothing and reports success on the next frame, whereas in Unity IAP a restore
        /// hands earlier purchases to ProcessPurchase again.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            // Nothing was ever paid, so there is nothing to restore; the restore itself succeeds.
            if (callback != null)
            {
                ServiceStandIns.NextFrame.Run(() => callback(true));
            }
        }
    }

    /// <summary>The local store behind the stand-in: holds the products asked for; purchases answer unpaid unless a test approved them.</summary>
    internal class LocalStoreController : IStoreController
    {
        internal const string StoreName = "fake";
        private const string PriceString = "$0.99";
        private const decimal Price = 0.99m;
        private const string CurrencyCode = "USD";

        private readonly IStoreListener _listener;
        private readonly ProductCollection _products = new ProductCollection();
        private readonly LocalStoreExtensions _extensions = new LocalStoreExtensions();
        private readonly HashSet<string> _pendingTransactions = new HashSet<string>(StringComparer.Ordinal);
        private Product _purchaseInFlight;

        internal LocalStoreController(IStoreListener listener, ConfigurationBuilder builder)
        {
            _listener = listener;
            AddProducts(builder.products);
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        private void AddProducts(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                if (!definition.enabled)
                {
                    continue;
                }
                // Every product gets the same fixed price and its id as title and description;
                // Unity IAP fills these from the store's answer.
                var metadata = new ProductMetadata(PriceString, definition.id, definition.id, CurrencyCode, Price);
                _products.Add(new Product(definition, metadata));
            }
        }

        internal void CompleteInitialization()
        {
            if (_products.all.Length == 0)
            {
                _listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            _listener.OnInitialized(this, _extensions);
        }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null || _products.WithID(product.definition.id) == null)
            {
                Debug.Log("Purchasing: unknown product " + (product == null ? "null" : product.definition.id));
                return;
            }
            product = _products.WithID(product.definition.id);
            if (_purchaseInFlight != null)
            {
                ServiceStandIns.NextFrame.Run(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            _purchaseInFlight = product;
            ServiceStandIns.NextFrame.Run(() => CompletePurchase(product));
        }

        public void InitiatePurchase(string productId, string payload)
        {
            var product = _products.WithID(productId);
            if (product == null)
            {
                Debug.Log("Purchasing: unknown product " + productId);
                return;
            }
            InitiatePurchase(product, payload);
        }

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product, string.Empty);
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(productId, string.Empty);
        }

        private void CompletePurchase(Product product)
        {
            _purchaseInFlight = null;
            if (!product.availableToPurchase)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.TakeApproval(product.definition.id))
            {
                // No payment: the store answers unpaid.
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string transactionId = Guid.NewGuid().ToString("N");
            product.transactionID = transactionId;
            product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "Store", StoreName },
                { "TransactionID", transactionId },
                { "Payload", "{\"productId\":\"" + product.definition.storeSpecificId + "\"}" }
            });
            var result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Pending)
            {
                _pendingTransactions.Add(transactionId);
            }
        }

        /// <summary>
        /// Only forgets the transaction: this stub never delivers pending purchases again, while
        /// Unity IAP hands unconfirmed ones to ProcessPurchase again on a later initialization.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null || product.transactionID == null)
            {
                return;
            }
            _pendingTransactions.Remove(product.transactionID);
        }

        /// <summary>
        /// Always succeeds on the next frame and never calls failCallback, whereas Unity IAP asks
        /// the store and can fail.
        /// </summary>
        public void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            AddProducts(products);
            if (successCallback != null)
            {
                ServiceStandIns.NextFrame.Run(successCallback);
            }
        }
    }
}
