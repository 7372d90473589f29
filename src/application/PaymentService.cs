/*
 * Wraps Unity IAP so the game can sell the products defined in its configs. It registers them with
 * the store once config is ready, starts a purchase, and validates every purchase the store
 * reports before confirming it. PaymentService builds the store catalogue and a map from product
 * id to category. BuyProduct stores one PendingPurchase holding the caller's callbacks.
 * ProcessPurchase starts a coroutine that validates the receipt, hands it to the listener to grant
 * rewards, confirms it with the store and then fires the pending callbacks. PaymentServiceListener
 * uses the category to grant the rewards through commands, saves user data, records dollar spend
 * and reports the purchase to Adjust.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Alsanor.LitJSON;
using Alsanor.Coroutines;
using Debug = fenlevio.application.SBDebug;
using Alsanor.Services.Payment;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using PaymentValidationResult = Alsanor.Services.Payment.PaymentValidationResult;
using RuntimePlatform = UnityEngine.RuntimePlatform;

namespace fenlevio.application {
	public class PaymentService : MonoBehaviour, IPaymentService, IStoreListener, IInjectable {
		/// <summary>
		/// Static, so every PaymentService instance shares one initialized store; both stay null
		/// until OnInitialized, and IsSafeToShop and TryInitialize check them.
		/// </summary>
		private static IStoreController _storeController;
		private static IExtensionProvider _storeExtensionProvider;
		/// <summary>
		/// Transaction ids already granted by this instance; it is never cleared, so a second
		/// delivery of the same id in the session is confirmed without granting rewards again.
		/// </summary>
		private readonly List<string> _recentlyAppliedTransactionIds = new List<string>();
		private IPaymentServiceListener _paymentServiceListener;
		/// <summary>
		/// Stops a second UnityPurchasing.Initialize while one is in flight; both init callbacks
		/// clear it so a later TryInitialize can retry.
		/// </summary>
		private bool _isInitializing;
		/// <summary>
		/// At most one purchase started through BuyProduct waits for its outcome; transactions the
		/// store delivers on its own find this null and finish without callbacks.
		/// </summary>
		private PendingPurchase _pendingPurchase;
		/// <summary>
		/// Product id to category, filled during TryInitialize; while null, GetProductConfigType
		/// answers Unknown.
		/// </summary>
		private Dictionary<string, ProductConfigType> _productIDTypes;

		/// <summary>
		/// Resolved on every access through ApplicationServicesHolder.FindInstance, yielding null
		/// when no holder exists yet.
		/// </summary>
		private ConfigService ConfigService {
			get {
				var context = ApplicationServicesHolder.FindInstance();
				return context != null ? context.ConfigService : null;
			}
		}

		private UserDataModel UserDataModel {
			get {
				var context = ApplicationServicesHolder.FindInstance();
				return context != null ? context.UserDataModel : null;
			}
		}

		private ITrackingService TrackingService {
			get
			{
				ApplicationServicesHolder appContext = ApplicationServicesHolder.FindInstance();
				if (appContext != null) {
					return appContext.TrackingService;
				}
				return null;
			}
		}

		/// <summary>
		/// True only when the store has initialized, the SBS session is authenticated and config is
		/// set up; BuyProduct refuses with PurchasingUnavailable otherwise.
		/// </summary>
		public bool IsSafeToShop {
			get {
				var configService = ConfigService;

				return _storeController != null &&
						_storeExtensionProvider != null &&
						SbsService.IsAuthenticated() && configService != null && configService.IsSetup();
			}
		}

		/// <summary>
		/// Precondition: OnInitialized must have run, since the controller is dereferenced
		/// unchecked; TrackAppliedPurchaseInAdjustSdk calls this inside a try block.
		/// </summary>
		public ProductCollection GetProducts() {
			return _storeController.products;
		}

		private void Start() {
			TryInitialize();
		}

		/// <summary>
		/// Retrying on resume gives a store whose init failed, or whose config was not ready at
		/// Start, another chance.
		/// </summary>
		private void OnApplicationPause(bool paused) {
			if (!paused) {
				TryInitialize();
		    }
	    }

		public void TryInitialize() {
			var configService = ConfigService;
			// Starts only when no store exists, no init is running and config is ready, because
			// the catalogue is read from config.
			if (_storeController == null && !_isInitializing && configService != null && configService.IsSetup()) {
				_isInitializing = true;
				Dictionary<string, ProductConfigType> productIDTypes;
				// Initialize answers later through OnInitialized or OnInitializeFailed; the
				// category map is stored as soon as the builder is made, independent of that
				// outcome.
				UnityPurchasing.Initialize(this, CreateConfigBuilderAndProductTypeDictionary(out productIDTypes));
				_productIDTypes = productIDTypes;
			}
		}

		private ConfigurationBuilder CreateConfigBuilderAndProductTypeDictionary(
			out Dictionary<string, ProductConfigType> productIDTypes) {
			var module = StandardPurchasingModule.Instance();
			// CI builds always use Unity's fake store, matching ValidateTransaction, which skips
			// server validation in CI.
			if (SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.CI) {
				module.useFakeStoreAlways = true;
			}

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
			// Each category helper uses Add, so a product id repeated across coins, offers, piggy
			// bank or daily deals throws ArgumentException and aborts building the catalogue.
			var productIDTypesBuilder = new Dictionary<string, ProductConfigType>(StringComparer.Ordinal);

			AddCoinItemsToConfigBuilderAndProductTypeDictionary(builder, ref productIDTypesBuilder);
			AddOfferItemsToConfigBuilderAndProductTypeDictionary(builder, ref productIDTypesBuilder);
			AddPiggyBankItemsToConfigBuilderAndProductTypeDictionary(builder, ref productIDTypesBuilder);
			AddDailyDealItemsToConfigBuilderAndProductTypeDictionary(builder, ref productIDTypesBuilder);

			// The extended lives product is registered as NonConsumable but not put in the
			// category map, so GetProductConfigType returns Unknown for it.
			var extendedLivesProductId = ConfigService.GetConfig<CoinsShopConfig>().extraShop.extendedLivesProductName;
			if (!string.IsNullOrEmpty(extendedLivesProductId)) {
				builder.AddProduct(extendedLivesProductId, ProductType.NonConsumable, CreateStoreSpecificIDs(extendedLivesProductId));
			}

			// Only Android builds set the Google Play public key on the builder.
			if (UnityEngine.Application.platform == RuntimePlatform.Android) {
				builder.Configure<IGooglePlayConfiguration>().SetPublicKey(SbsEnvironment.GooglePaymentPublicKey);
			}

			productIDTypes = productIDTypesBuilder;
			return builder;
		}

		/// <summary>
		/// Every coin shop product id is a consumable in the Coins category.
		/// </summary>
		private void AddCoinItemsToConfigBuilderAndProductTypeDictionary(ConfigurationBuilder builder, ref Dictionary<string, ProductConfigType> productIDTypes) {
			var coinsShopConfig = ConfigService.GetConfig<CoinsShopConfig>();
			var allItemProductIds = coinsShopConfig.GetAllProductIds();

			foreach (string productId in allItemProductIds) {
				builder.AddProduct(productId, ProductType.Consumable, CreateStoreSpecificIDs(productId));
				productIDTypes.Add(productId, ProductConfigType.Coins);
			}
		}

		/// <summary>
		/// Every offer product id is a consumable in the Offer category.
		/// </summary>
		private void AddOfferItemsToConfigBuilderAndProductTypeDictionary(ConfigurationBuilder builder, ref Dictionary<string, ProductConfigType> productIDTypes) {
			var offersConfig = ConfigService.GetConfig<OffersConfig>();
			var allItemProductIds = offersConfig.GetAllProductIds();

			foreach (string productId in allItemProductIds) {
				builder.AddProduct(productId, ProductType.Consumable, CreateStoreSpecificIDs(productId));
				productIDTypes.Add(productId, ProductConfigType.Offer);
			}
		}

		/// <summary>
		/// Piggy bank config has a single product id, so this adds exactly one product.
		/// </summary>
		private void AddPiggyBankItemsToConfigBuilderAndProductTypeDictionary(ConfigurationBuilder builder, ref Dictionary<string, ProductConfigType> productIDTypes) {
			var config = ConfigService.GetConfig<PiggyBankConfig>();
			var productId = config.productId;

			builder.AddProduct(productId, ProductType.Consumable, CreateStoreSpecificIDs(productId));

			productIDTypes.Add(productId, ProductConfigType.PiggyBank);
		}

		private void AddDailyDealItemsToConfigBuilderAndProductTypeDictionary(ConfigurationBuilder builder, ref Dictionary<string, ProductConfigType> productIDTypes) {
			var dailyDealsConfig = ConfigService.GetConfig<DailyDealsConfig>();

			// Entries are key/value pairs; only each value's productId is registered, under
			// DailyDeal.
			foreach (var coinPack in dailyDealsConfig.coinProducts) {
				var productId = coinPack.Value.productId;
				builder.AddProduct(productId, ProductType.Consumable, CreateStoreSpecificIDs(productId));

				productIDTypes.Add(productId, ProductConfigType.DailyDeal);
			}
		}

		/// <summary>
		/// The App Store id is prefixed with the bundle identifier, Google Play uses the bare id;
		/// with bundle "game.bundle" and id "coins_1" the App Store sees "game.bundle.coins_1" and
		/// Play sees "coins_1".
		/// </summary>
		private IDs CreateStoreSpecificIDs(string id) {
			var ids = new IDs();
			ids.Add(string.Format("{0}.{1}", SbsEnvironment.CurrentBundleIdentifier, id), new[] { AppleAppStore.Name });
			ids.Add(id, new[] { GooglePlay.Name });
			return ids;
		}

		#region IStoreListener
		/// <summary>
		/// Storing the controller here is what makes IsSafeToShop and GetProducts usable.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			_storeController = controller;
			_storeExtensionProvider = extensions;

			Debug.AddBreadcrumb("PaymentService initialized");

			_isInitializing = false;
		}

		/// <summary>
		/// Only the flag is cleared; the store stays null so the next TryInitialize, for example on
		/// resume, tries again.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error) {
			_isInitializing = false;

			string body = "PaymentService FAILED initialisation: " + error;
			Debug.AddBreadcrumb(body);
			Debug.LogWarning(body);
		}
		#endregion

		#region IPaymentService
		public void SetListener(IPaymentServiceListener listener) {
			_paymentServiceListener = listener;
		}

		/// <summary>
		/// Drops the pending purchase and listener without invoking any callback; a validation
		/// coroutine still running then waits until SetListener supplies a new listener.
		/// </summary>
		public void Reset() {
			_pendingPurchase = null;
			_paymentServiceListener = null;
		}

		/// <summary>
		/// Every refusal calls onFailure synchronously. Otherwise the outcome arrives later:
		/// onSuccess or onFraudSuspected from the validation coroutine, or onFailure from
		/// validation Error or OnPurchaseFailed.
		/// </summary>
		public void BuyProduct(string productId, PaymentFlowTrackingData flowTrackingData, Action<string> onSuccess, Action<PurchaseFailureReason> onFailure, Action onFraudSuspected) {
			Debug.AddBreadcrumb("PaymentService::BuyProduct " + productId);

			if (IsSafeToShop) {
				if (_pendingPurchase != null) {
					// we have a purchase already pending, can't do another
					onFailure(PurchaseFailureReason.ExistingPurchasePending);
		        }
				else {
					// WithID yields null for ids not in the catalogue, which is reported as
					// ProductUnavailable.
					Product product = _storeController.products.WithID(productId);
					if (product != null && product.availableToPurchase) {
						// The pending purchase is stored before InitiatePurchase so that
						// ProcessPurchase or OnPurchaseFailed can find its callbacks and tracking
						// data.
						_pendingPurchase = new PendingPurchase(productId, flowTrackingData, onSuccess, onFailure, onFraudSuspected);
						TrackPaymentFunnel("buy_product", string.Empty, string.Empty, productId);
						_storeController.InitiatePurchase(product);
					}
					else {
						Debug.LogWarning("BuyProduct product lookup failed: " + productId);
						onFailure(PurchaseFailureReason.ProductUnavailable);
					}
				}
			}
			else {
				Debug.LogWarning("Failed to buy product as store isn't setup: " + productId);
				onFailure(PurchaseFailureReason.PurchasingUnavailable);
			}
		}

		/// <summary>
		/// Unknown is returned both before init and for ids missing from the map, including the
		/// extended lives product.
		/// </summary>
		public ProductConfigType GetProductConfigType(string productId) {
			if (_productIDTypes == null) {
				Debug.LogWarning("Trying to get product config type when _productIDTypes is still null");
				return ProductConfigType.Unknown;
			}
			ProductConfigType productType;
			if (!_productIDTypes.TryGetValue(productId, out productType)) {
				Debug.LogWarning("PaymentService no product type found for " + productId);
				productType = ProductConfigType.Unknown;
			}
			return productType;
		}

		/// <summary>
		/// Returns null if the store or config is missing, no product name is configured, or the
		/// store lacks it; the decimal price is narrowed to float.
		/// </summary>
		public Alsanor.Services.InAppPurchase.Product GetExtendedLivesProduct() {
			var configService = ConfigService;
			if (_storeController == null || configService == null) {
				return null;
			}
			var productId = configService.GetConfig<CoinsShopConfig>().extraShop.extendedLivesProductName;
			var storeProduct = string.IsNullOrEmpty(productId) ? null : _storeController.products.WithID(productId);
			if (storeProduct == null) {
				return null;
			}
			return new Alsanor.Services.InAppPurchase.Product {
				productId = productId,
				title = storeProduct.metadata.localizedTitle,
				description = storeProduct.metadata.localizedDescription,
				priceAmount = (float)storeProduct.metadata.localizedPrice,
				currencyCode = storeProduct.metadata.isoCurrencyCode,
				priceText = storeProduct.metadata.localizedPriceString
			};
		}

		/// <summary>
		/// The pending purchase is only flagged through MarkCallbackUnsafe, not cleared, so the
		/// validation flow still finds and completes it.
		/// </summary>
		public void OnShopRootClose() {
			if (_pendingPurchase != null) {
				_pendingPurchase.MarkCallbackUnsafe();
			}
		}
        #endregion


        #region IStoreListener
        /// <summary>
        /// Returning Pending keeps the transaction open in Unity IAP until ConfirmPendingPurchase
        /// is called; if that never happens, the store delivers it again after a later init.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
	        Debug.AddBreadcrumb("PaymentService::ProcessPurchase " + e.purchasedProduct.definition.id);

			StartCoroutine(ValidateAndCompleteTransactionRoutine(e));

			return PurchaseProcessingResult.Pending;
		}

		/// <summary>
		/// Validates the transaction, grants it through the listener, confirms it with the store
		/// and reports the result to the pending purchase, in that order.
		/// </summary>
		private IEnumerator ValidateAndCompleteTransactionRoutine(PurchaseEventArgs purchaseEventArgs)
		{
			PaymentValidationResult validationResult = PaymentValidationResult.Error;

			// attempt to validate the transaction
			int attempts = 0;
			// Only Error is retried, up to three attempts; Success or Failure end the loop at
			// once, so Error, Error, Success makes three attempts ending in Success.
			while (validationResult == PaymentValidationResult.Error && attempts < 3) {
				attempts++;
				// The empty Catch drops exceptions, so a throwing validation counts as one attempt
				// with the result still Error.
				yield return ValidateTransaction(purchaseEventArgs).ContinueWith(v => {
					validationResult = v;
				}).Catch(ex => { });
			}

			// This wait runs before the result is inspected, so even an Error result holds here
			// until a listener is set; the transaction stays unconfirmed meanwhile.
			if (_paymentServiceListener == null) {
				// can happen when the shop closed but this flow still finishes
				Debug.LogWarning("Payment Validation completed but no paymentServiceListener to apply info, waiting");
				// Realtime seconds keep polling at one per second even when Time.timeScale is
				// zero.
				var waitForOneSecond = new ReusableWaitForSecondsRealtime(1);
				while (_paymentServiceListener == null) {
					yield return waitForOneSecond;
				}
			}

			string productId = purchaseEventArgs.purchasedProduct.definition.id;
			string transactionID = purchaseEventArgs.purchasedProduct.transactionID;
			// Returning before ConfirmPendingPurchase leaves the transaction pending, while the
			// caller is told Unknown and the pending slot is freed for a new purchase.
			if (validationResult == PaymentValidationResult.Error) {
				// validation could not be completed, keep the transaction pending so the store delivers it again later
				TrackPaymentFunnel("buy_product_failed", transactionID, "Validation Error: receipt could not be verified", productId);
				if (_pendingPurchase != null) {
					_pendingPurchase.OnFailure(PurchaseFailureReason.Unknown);
					_pendingPurchase = null;
				}
				yield break;
			}
			// Reached for Success, or any other result that is neither Error nor Failure.
			if (validationResult != PaymentValidationResult.Failure) {
				// The id is recorded before applying, so only the first delivery in this session
				// grants rewards.
				if (_recentlyAppliedTransactionIds.Contains(transactionID) == false) {
					_recentlyAppliedTransactionIds.Add(transactionID);
					// normal validated transaction
					bool success = _paymentServiceListener.ApplySuccessfullyValidatedPurchase(productId, transactionID);
					// The listener returns false for Unknown or unsupported categories; breaking
					// out skips ConfirmPendingPurchase and the callbacks, so the store keeps the
					// transaction open.
					if (success == false) {
						// shouldn't happen, but would prevent IAP crashes
						Debug.LogError("Listener exists but unable to apply purchase! (this is very bad)");
						yield break;
					}
					TrackPaymentFunnel("buy_product_success", transactionID, string.Empty, productId);
				}
				else
				{
					// This happens when some providers send the transaction to us a second time
					TrackPaymentFunnel("ignoring_already_applied", transactionID, "Transaction was already allied in this session. Ignoring.", productId);
				}
			}
			else {
				// server reported fraud
				TrackPaymentFunnel("buy_product_failed", transactionID, "Validation Failure: fraud suspected", productId);
			}

			// Granted, already-applied and fraud results are all confirmed here, so the store
			// stops redelivering them.
			_storeController.ConfirmPendingPurchase(purchaseEventArgs.purchasedProduct);

			// purchase complete
			if (_pendingPurchase != null) {
				// Fraud goes to OnFraudSuspected; otherwise OnSuccess gets the pending purchase's
				// own product id, not the id of the processed transaction.
				if (validationResult == PaymentValidationResult.Failure) {
					_pendingPurchase.OnFraudSuspected();
				} else {
					_pendingPurchase.OnSuccess(_pendingPurchase.productID);
				}
				_pendingPurchase = null;
			}
		}

		/// <summary>
		/// Cancellation is tracked as its own funnel step; other reasons are logged too. The
		/// pending purchase is always cleared so BuyProduct can start again.
		/// </summary>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
			// note that i.definition.id == productId in our case, as we use the productId as the unique products id, so the more accurate way to get the productId would be i.definition.id
			string reason = "Purchase failed " + i.definition.id + " " + p;
			string productId = i.definition.id;

			if (p == PurchaseFailureReason.UserCancelled) {
				TrackPaymentFunnel("cancelled_during_buy", i.transactionID, string.Empty, productId);
			}
			else {
				Debug.LogWarning("Purchase Failed: " + i.definition.id + " " + p);
				TrackPaymentFunnel("buy_product_failed", i.transactionID, p.ToString(), productId);
			}

			if (_pendingPurchase != null) {
				_pendingPurchase.OnFailure(p);
			}

			_pendingPurchase = null;
		}
		#endregion

        /// <summary>
        /// Tracking data comes from the pending purchase when one exists, otherwise null, for
        /// example for redelivered transactions.
        /// </summary>
        private void TrackPaymentFunnel(string step, string transactionId, string message, string productId) {
			PaymentFlowTrackingData flowTrackingData = null;

            // best effort to get parameters from the pending purchase
            if (_pendingPurchase != null) {
				flowTrackingData = _pendingPurchase.flowTrackingData;
            }

            var trackingService = TrackingService;
            if (trackingService != null) {
				trackingService.TrackPaymentFunnel(flowTrackingData, step, transactionId, message, productId);
            } else {
	            Debug.LogWarning("Payment funnel without tracking service", "Step: " + step + " " + flowTrackingData);
            }
		}

        /// <summary>
        /// Fills the dictionary passed to receipt validation and returns that same instance.
        /// </summary>
        private Dictionary<string, object> AddTrackingParametersToTransactionTrackingData(PurchaseEventArgs purchaseEventArgs, Dictionary<string, object> trackingData) {
			var productID = purchaseEventArgs.purchasedProduct.definition.id;

			// en-US formatting keeps a period as the decimal separator, so a price of 4.99 is
			// written "4.99" on any device locale.
			var culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			trackingData.Add("price", purchaseEventArgs.purchasedProduct.metadata.localizedPrice.ToString(culture));
			trackingData.Add("currency", purchaseEventArgs.purchasedProduct.metadata.isoCurrencyCode);

			//These parameters are required when making a google purchase event
			trackingData.Add("price_currency_code", purchaseEventArgs.purchasedProduct.metadata.isoCurrencyCode);
			// Micros are the price times one million cast to long, so 4.99 gives 4990000; any
			// fraction below one micro is truncated.
			trackingData.Add("price_amount_micros", ((long)(purchaseEventArgs.purchasedProduct.metadata.localizedPrice * 1000000)).ToString());

			var trackingService = TrackingService;
			if (trackingService != null) {
				trackingService.AddAllParametersToExternalTrackingCall(trackingData);
			} else {
				Debug.LogWarning("Tracking service not set up in AddTrackingParametersToTransactionTrackingData", productID);
	        }

			// Category-specific item and quantity keys are added on top of the shared price and
			// currency parameters.
			switch (GetProductConfigType(productID)) {
				case ProductConfigType.Unknown:
					break;
                case ProductConfigType.Coins:
                    AddCoinPurchaseParametersToTransactionTrackingData(productID, trackingData);
                    break;
				case ProductConfigType.Offer:
                    AddOfferPurchaseParametersToTransactionTrackingData(productID, trackingData);
                    break;
				case ProductConfigType.PiggyBank:
                    AddPiggyBankPurchaseParametersToTransactionTrackingData(productID, trackingData);
                    break;
				case ProductConfigType.DailyDeal:
                    AddDailyDealPurchaseParametersToTransactionTrackingData(productID, trackingData);
                    break;
                default:
					Debug.LogWarning("Tracking parameter adding unsupported for type of product " + productID);
                    break;
			}

			return trackingData;
		}

		/// <summary>
		/// Quantity is the entry's total coin count; item is set to "coins" even when config is
		/// missing.
		/// </summary>
		private void AddCoinPurchaseParametersToTransactionTrackingData(string productID, Dictionary<string, object> trackingData) {
			var configService = ConfigService;
			if (configService != null) {
				var coinsConfig = configService.GetConfig<CoinsShopConfig>();

				var exchangeEntry = coinsConfig.GetEntryForId(productID);
				var totalCoins = exchangeEntry.CalculateTotalCoins();

				trackingData["quantity"] = totalCoins;
			}
			else {
				Debug.LogWarning("Config service not set up in AddTrackingParametersToTransactionTrackingData", productID);
			}

			trackingData["item"] = "coins";
		}

		/// <summary>
		/// A lookup that throws is logged, leaving item and quantity unset, so tracking and
		/// validation still go ahead.
		/// </summary>
		private void AddOfferPurchaseParametersToTransactionTrackingData(string productID, Dictionary<string, object> trackingData) {
			var configService = ConfigService;
			if (configService != null) {
				var offersConfig = configService.GetConfig<OffersConfig>();
				try {
					var offerId = offersConfig.GetOfferIdForProductId(productID);
					trackingData["item"] = offerId;
					trackingData["quantity"] = 1;
				}
				catch (Exception exception) {
					Debug.LogError(exception, "Could not find offer id for product id " + productID);
				}
			}
			else {
				Debug.LogWarning("Config service not set up in AddTrackingParametersToTransactionTrackingData", productID);
			}
		}

		/// <summary>
		/// The product id itself is reported as the item, with quantity 1.
		/// </summary>
		private void AddPiggyBankPurchaseParametersToTransactionTrackingData(string productID, Dictionary<string, object> trackingData) {
			//Config does not have an id so we will just use the product id for reporting purposes
			try {
				trackingData["item"] = productID;
				trackingData["quantity"] = 1;
			}
			catch (Exception exception) {
				Debug.LogError(exception, "Could not find piggy bank id for product id " + productID);
			}
		}

		/// <summary>
		/// The deal id comes from the user's stored daily deal purchase for this product, not from
		/// config.
		/// </summary>
		private void AddDailyDealPurchaseParametersToTransactionTrackingData(string productID, Dictionary<string, object> trackingData) {
			var userDataModel = UserDataModel;
			if (userDataModel != null) {
				try {
					DailyDealPurchase purchase = userDataModel.GetProgress().GetDailyDealProgress().GetDailyDealPurchase(productID);
					trackingData["item"] = purchase.dealId;
					trackingData["quantity"] = 1;
				}
				catch (Exception exception) {
					Debug.LogError(exception, "Could not find daily deal id for product id " + productID);
				}
			}
			else {
				Debug.LogWarning("UserDataModel not set up in AddTrackingParametersToTransactionTrackingData", productID);
			}
		}

		/// <summary>
		/// Builds the payload for the platform validator, tracks the attempt, and yields the result
		/// after tracking it as validate_product_result.
		/// </summary>
		private IEnumerator<PaymentValidationResult> ValidateTransaction(PurchaseEventArgs purchaseEventArgs)
		{
			var validation = Alsanor.Services.SBS.PaymentValidation;

			var trackingData = new Dictionary<string, object>(StringComparer.Ordinal);
			Product purchasedProduct = purchaseEventArgs.purchasedProduct;
			// The Unity IAP receipt is JSON; its Payload is sent as-is on iOS and unpacked further
			// on Android.
			Receipt receipt = JsonMapper.ToObject<Receipt>(purchasedProduct.receipt);
			string productId = purchasedProduct.definition.id;
			string transactionID = purchasedProduct.transactionID;
			string payload = receipt.Payload;
			string signature = string.Empty;

			var useFakeStore = Application.platform == RuntimePlatform.LinuxEditor ||
			                          Application.platform == RuntimePlatform.OSXEditor ||
			                          Application.platform == RuntimePlatform.WindowsEditor;
			var ciSkipsValidation = SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.CI;
			// On a real Android store the Payload is itself JSON holding the Play receipt json and
			// its signature.
			if (Application.platform == RuntimePlatform.Android && !useFakeStore && !ciSkipsValidation) {
				var playReceipt = JsonMapper.ToObject<GooglePayload>(receipt.Payload);
				// Unescapes the embedded JSON: for "{\"orderId\":\"x\"}" the \" become quotes and
				// the quotes around the braces are dropped, giving {"orderId":"x"}.
				payload = playReceipt.json.Replace("\\\\\\", string.Empty)
						.Replace("\\\"", "\"")
						.Replace("\"{", "{")
						.Replace("}\"", "}");
				signature = playReceipt.signature;
			}

			// track user application data submission
			trackingData = AddTrackingParametersToTransactionTrackingData(purchaseEventArgs, trackingData);
			TrackPaymentFunnel("validate_product", transactionID, string.Empty, productId);

			IEnumerator<PaymentValidationResult> validationAction;
			// Editor and CI builds skip server validation and count as Success.
			if (ciSkipsValidation || useFakeStore) {
				validationAction = Coroutines.Yield(PaymentValidationResult.Success);
			}
			else {
				// Any other platform yields Error, which the caller retries three times and then
				// leaves the transaction pending.
				switch (Application.platform) {
					case RuntimePlatform.IPhonePlayer:
						validationAction = validation.ValidateAppStoreReceipt(payload, trackingData, transactionID, productId);
						break;
					case RuntimePlatform.Android:
						validationAction = validation.ValidateGooglePlayReceipt(payload, signature, trackingData);
						break;
					default:
						Debug.LogError("Unknown platform for payment validation");
						validationAction = Coroutines.Yield(PaymentValidationResult.Error);
						break;
	            }
	        }
        

            // The result is tracked and passed through unchanged.
            return validationAction.ContinueWith(r => {
		        TrackPaymentFunnel("validate_product_result", transactionID, r.ToString(), productId);
		        return r;
	        });
		}
	}

    /// <summary>
    /// Grants validated purchases to the user; all dependencies arrive through [Inject] fields.
    /// </summary>
    public class PaymentServiceListener : IPaymentServiceListener , IInjectable {
		[Inject] protected foundation.CommandFactory _commandFactory;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected IPaymentService _paymentService;
		[Inject] protected IAdjustService _adjustService;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected ITrackingService _trackingService;

		/// <summary>
		/// Returns true only when the product's category was known and its rewards granted; false
		/// leads PaymentService to skip confirming the transaction.
		/// </summary>
		public bool ApplySuccessfullyValidatedPurchase(string productId, string transactionId)
		{
			var productConfigType = _paymentService.GetProductConfigType(productId);

			bool hasTracked = false;
			switch (productConfigType) {
				case ProductConfigType.Unknown:
					Debug.LogError("Attempting to apply product of unknown type: " + productId);
					break;
				case ProductConfigType.Coins:
					ApplyPurchasedCoinProduct(productId, transactionId);
					hasTracked = true;
					break;
				case ProductConfigType.Offer:
					ApplyPurchasedOfferProduct(productId, transactionId);
					hasTracked = true;
					break;
				case ProductConfigType.PiggyBank:
					ApplyPurchasedPiggyBankProduct(transactionId);
					hasTracked = true;
					break;
				case ProductConfigType.DailyDeal:
					ApplyPurchasedDailyDealProduct(productId, transactionId);
					hasTracked = true;
					break;
				default:
					Debug.LogError("Attempting to apply product " + productId + " of unsupported type " + productConfigType);
					break;
			}

			// tracking after save should prevent double entries
			if (hasTracked) {
				TrackAppliedPurchaseInAdjustSdk(productId);
			}

			return hasTracked;
		}

		/// <summary>
		/// Grants the package's total coins, saves right away, then records the USD price as spend.
		/// </summary>
		public void ApplyPurchasedCoinProduct(string productId, string transactionId)
		{
			var coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();
			var coinsPackageConfigEntry = coinsShopConfig.GetEntryForId(productId);
			int totalCoins = coinsPackageConfigEntry.CalculateTotalCoins();
			var purchasedItemReward = new RewardItemConfig { type = RewardItemType.Coins.ToString(), amount = totalCoins };

			// The claim command receives this tracking data by ref and may fill it.
			var tpackage = new ClaimRewardItemTrackingData();

			_commandFactory
				.Get<ClaimRewardItemCommand>()
				.Execute(
					 purchasedItemReward,
					"in_app_purchase",
					transactionId,
					false,
					ref tpackage
				);

			// Saving right after the grant persists the coins before anything else runs.
			_commandFactory.Get<ForceSaveUserDataCommand>().Execute();

			float coinProductUSDPrice = _configService.GetConfig<CoinsShopConfig>().GetUSDollarPrice(productId);
			_commandFactory.Get<RecordSpendDollarsCommand>().Execute(coinProductUSDPrice);
		}

		/// <summary>
		/// Grants every reward of the offer entry, saves, then tracks collection with the tracking
		/// data the claim filled in and a newly constructed OfferTimedEvent.
		/// </summary>
		private void ApplyPurchasedOfferProduct(string productId, string transactionId)
		{
			var offersConfig = _configService.GetConfig<OffersConfig>();
			var offerConfigEntry = offersConfig.GetEntryForProductId(productId);

			var tracking = new ClaimRewardItemTrackingData();
			_commandFactory
				.Get<ClaimRewardItemCommand>()
				.Execute(offerConfigEntry.rewards, "time_limited_offer", transactionId, false, ref tracking);

			_commandFactory.Get<ForceSaveUserDataCommand>().Execute();

			_commandFactory.Get<TrackTimedEventCollectRewardCommand>().Execute(
				string.Empty,
				tracking,
				new OfferTimedEvent() { config = new TimedEventConfig(), progress = new TimedEventsProgressEntry() }
			);
		}

		private void ApplyPurchasedPiggyBankProduct(string transactionId)
		{
			// The balance is read before the consume transaction is applied, so the grant uses the
			// amount as it stood at purchase.
			int totalCoins = _userDataModel.GetProgress().GetPiggyBankProgress().GetPiggyBankAmount();
			_userDataModel.ModifyProgress(new ConsumePiggyBankRewardTransaction(_dateTimeService));

			var purchasedItemReward = new RewardItemConfig { type = RewardItemType.Coins.ToString(), amount = totalCoins };
			var tracking = new ClaimRewardItemTrackingData();
			_commandFactory
				.Get<ClaimRewardItemCommand>()
				.Execute(purchasedItemReward, "piggy_bank", transactionId, false, ref tracking);

			_commandFactory.Get<ForceSaveUserDataCommand>().Execute();

			float piggyBankUSDPrice = _configService.GetConfig<PiggyBankConfig>().usDollarPrice;
			_commandFactory.Get<RecordSpendDollarsCommand>().Execute(piggyBankUSDPrice);
		}

		/// <summary>
		/// Grants the deal's stored rewards plus its coin amount, saves, then records the deal's
		/// USD price.
		/// </summary>
		private void ApplyPurchasedDailyDealProduct(string productId, string transactionId)
		{
			var dealPurchase = _userDataModel.GetProgress().GetDailyDealProgress().GetDailyDealPurchase(productId);

			var tracking = new ClaimRewardItemTrackingData();
			// Copying into a new list means appending the coin reward leaves dealPurchase.rewards
			// unchanged.
			List<RewardItemConfig> rewards = new List<RewardItemConfig>(dealPurchase.rewards) {
				new RewardItemConfig { type = RewardItemType.Coins.ToString(), amount = dealPurchase.coinProductAmount }
			};

			_commandFactory
				.Get<ClaimRewardItemCommand>()
				.Execute(rewards, "daily_deal", transactionId, false, ref tracking);

			_commandFactory.Get<ForceSaveUserDataCommand>().Execute();

			float dealPurchaseUSDPrice = dealPurchase.usDollarPrice;
			_commandFactory.Get<RecordSpendDollarsCommand>().Execute(dealPurchaseUSDPrice);
		}


		/// <summary>
		/// Any exception, including one from GetProducts before the store initialized, is logged
		/// here so the purchase still counts as applied.
		/// </summary>
		private void TrackAppliedPurchaseInAdjustSdk(string productId)
		{
			try {
				Product product = _paymentService.GetProducts().WithID(productId);

				var price = (double) product.metadata.localizedPrice;
				var currency = product.metadata.isoCurrencyCode;

				_adjustService.TrackPurchase(price, currency, _trackingService);
			}
			catch (Exception e) {
				Debug.LogError(e, "Error tracking purchase in Adjust SDK");
			}
		}
	}
}
