/*
 * Base for a modal real-money shop scene that sells coin packs and a daily deal, and leaves the
 * no-connection and ready states to subclasses. On construction it wires dismissal, shows the coin
 * count, finds or loads a purchase-in-progress overlay and tries to set up purchases, polling
 * every 0.3 s while the payment service is not safe to shop. Purchases go through the payment
 * service with success, failure and fraud callbacks. Each callback hides the overlay, and the
 * success paths play an overridable animation with input blocked before showing a success or
 * rewards dialog. Dismissal yields a Result saying whether the user cancelled or bought coins or
 * the daily deal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
	public abstract class BaseRealMoneyShopRoot : AnimatedModalSceneRoot<BaseRealMoneyShopRoot.Result> {
		/// <summary>
		/// Returned when the modal closes; coinsBought stays 0 for Cancel.
		/// </summary>
		public struct Result {
			public enum UserAction {
				Cancel,
				BuyCoins,
				BuyDailyDeal
			}

			public UserAction actionType;
			public int coinsBought;

			public Result(UserAction actionType, int coinsBought = 0) {
				this.actionType = actionType;
				this.coinsBought = coinsBought;
			}
		}

		public Camera uiCamera;
		public Button dismissButton;
		public CoinsLabel coinsLabel;

		/// <summary>
		/// Set by ConfigureFlowTrackingData and passed to every BuyProduct call. HandleBuyDailyDeal
		/// reads its uuid, so it must be configured before a daily deal can be bought. Dismissal
		/// tracks a cancellation only when it is set.
		/// </summary>
		protected PaymentFlowTrackingData _flowTrackingData;
		/// <summary>
		/// Daily deal offer, read by ConfigureFlowTrackingData, HandleBuyDailyDeal and the daily
		/// deal failure path.
		/// </summary>
		protected DailyDealSetupVo _dailyDealSetupVo;

		[Inject] protected IPaymentService _paymentService;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ITrackingService _trackingService;
		[Inject] protected ConfigService _configService;
		[Inject] protected IReachabilityService _reachabilityService;
		[Inject] protected FeatureFlags _featureFlags;

		/// <summary>
		/// Filled asynchronously by FindOrLoadPaymentInProgressRootRoutine; the purchase paths call
		/// Show and Hide on it.
		/// </summary>
		protected PurchaseInProgressRoot _purchaseInProgressRoot;

		public override void OnPostConstruct() {
			dismissButton.AddClickListener(HandleDismissButtonPressed);

			coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());

			// The overlay lookup runs as a coroutine because loading its scene can span frames,
			// and the setup below does not wait for it.
			StartCoroutine(FindOrLoadPaymentInProgressRootRoutine());

			// Initialization is requested before TrySetupPurchases, which reads IsSafeToShop and
			// waits in TrySetupDelayedRoutine while it is false.
			_paymentService.TryInitialize();
			TrySetupPurchases();
		}

		protected override void OnDismiss() {
			_paymentService.OnShopRootClose();
		}

		private IEnumerator FindOrLoadPaymentInProgressRootRoutine() {
			// Reuses an overlay that is already loaded; its scene is loaded additively only when
			// none exists, and the root is then taken from the command.
			_purchaseInProgressRoot = GetInstance<PurchaseInProgressRoot>();

			if (_purchaseInProgressRoot == null) {
				LoadSceneAdditiveCommand<PurchaseInProgressRoot> loadSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<PurchaseInProgressRoot>>();
				yield return loadSceneCommand.ExecuteAsync();
				_purchaseInProgressRoot = loadSceneCommand.LoadedSceneRoot;
			}
		}

		public void ConfigureFlowTrackingData(PaymentFlowTrackingData flowTrackingData) {
			_flowTrackingData = flowTrackingData;

			// When a daily deal is shown, its id is attached to the tracking data used by later
			// purchases.
			if (_dailyDealSetupVo != null && _dailyDealSetupVo.shouldShowDailyDeal) {
				_flowTrackingData.SetDailyDealId(_dailyDealSetupVo.dailyDealPurchase.dealId);
			}
		}

		/// <summary>
		/// Offline shows the no-connection state at once, with no retry. When online, an empty coin
		/// product list or an unsafe payment service also shows no-connection, but only the unsafe
		/// case starts a retry. An empty list with a safe service therefore stays in the
		/// no-connection state. Otherwise the subclass is told that setup is complete.
		/// </summary>
		private void TrySetupPurchases() {
			if (!_reachabilityService.IsOnline) {
				OnNoConnection();
				return;
			}

			GetCoinProductDisplayInfosCommand command = _commandFactory.Get<GetCoinProductDisplayInfosCommand>();
			var coinProducts = command.Execute();
			if (coinProducts.Count == 0 || !_paymentService.IsSafeToShop) {
				OnNoConnection();

				if (!_paymentService.IsSafeToShop) {
					StartCoroutine(TrySetupDelayedRoutine());
				}
			} else {
				OnSetupComplete();
			}
		}

		private IEnumerator TrySetupDelayedRoutine() {
			OnNoConnection();
			// The same wait object is reused for every 0.3 s poll.
			var waitInstruction = new ReusableWaitForSecondsRealtime(0.3f);
			while (!_paymentService.IsSafeToShop) {
				yield return waitInstruction;
			}

			// Re-runs the full check, so going offline or getting an empty product list while
			// waiting still ends in the no-connection state.
			TrySetupPurchases();
		}

		protected void BuyRealMoneyShopItem(string productId) {
			if (!_reachabilityService.IsOnline) {
				OnNoConnection();
				return;
			}

			// The overlay is requested with a 0.3 s delay, and every one of the three callbacks
			// passed below hides it.
			_purchaseInProgressRoot.ShowAfterDelay(0.3f);

			_paymentService.BuyProduct(productId, _flowTrackingData, OnRealMoneyPurchaseSuccess, OnRealMoneyPurchaseFailure, onFraudSuspected);
		}

		private void OnRealMoneyPurchaseSuccess(string productId) {
			StartCoroutine(OnRealMoneyPurchaseSuccessRoutine(productId));
		}

		private IEnumerator OnRealMoneyPurchaseSuccessRoutine(string productId) {
			_purchaseInProgressRoot.Hide();

			// Input is locked around the subclass animation and released with the same token
			// afterwards.
			BlockInputToken blockToken = _blockInputEngine.LockInput("coins animation");
			yield return OnPurchaseWasSuccessfulAnimation(productId);
			_blockInputEngine.UnlockInput(blockToken);

			// Only products listed in the coins shop config set a BuyCoins result, and it is set
			// before the success dialog is awaited. Other products show the dialog without setting
			// a result.
			CoinsShopConfig coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();
			if (coinsShopConfig.GetAllProductIds().Contains(productId)) {
				int coinsAmount = GetCoinsAmount(productId);

				DismissOnResume(new Result(Result.UserAction.BuyCoins, coinsAmount));
			}

			yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync();
		}

		private void OnRealMoneyPurchaseFailure(PurchaseFailureReason failureReason) {
			StartCoroutine(OnRealMoneyPurchaseFailureRoutine(failureReason));
		}

		private IEnumerator OnRealMoneyPurchaseFailureRoutine(PurchaseFailureReason failureReason) {
			_purchaseInProgressRoot.Hide();

			//maybe the only flow in which we don't want this to pop up is when the user cancels it manually
			if (failureReason == PurchaseFailureReason.UserCancelled) yield break;

			yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>().ExecuteAsync();
		}

		private void onFraudSuspected() {
			_purchaseInProgressRoot.Hide();
		}

		/// <summary>
		/// Wraps the overridable animation in a started Coroutine so callers can yield on it.
		/// </summary>
		private Coroutine OnPurchaseWasSuccessfulAnimation(string productId) {
			return StartCoroutine(OnPurchaseWasSuccessfulAnimationRoutine(productId));
		}

		/// <summary>
		/// Default animation only waits one frame; subclasses override it to animate the purchase.
		/// </summary>
		protected virtual IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId) {
			yield return null;
		}

		/// <summary>
		/// Returns 0 unless the payment service classes the product as Coins, in which case it
		/// returns the config entry's total. For example, a product not typed Coins gives 0 even if
		/// the coins config lists it.
		/// </summary>
		protected int GetCoinsAmount(string productId) {
			int coinsAmount = 0;
			ProductConfigType configType = _paymentService.GetProductConfigType(productId);
			if (configType == ProductConfigType.Coins) {
				CoinsPackageConfigEntry entry = _configService.GetConfig<CoinsShopConfig>().GetEntryForId(productId);
				coinsAmount = entry.CalculateTotalCoins();
			}

			return coinsAmount;
		}

		/// <summary>
		/// Does nothing when the dailyDeal flag is off. The deal is queued with the tracking uuid
		/// before BuyProduct, and both the success and failure paths later consume it by product
		/// id.
		/// </summary>
		protected void HandleBuyDailyDeal() {
			if (!_featureFlags.dailyDeal) {
				return;
			}

			if (!_reachabilityService.IsOnline) {
				OnNoConnection();
				return;
			}

			string uuid = _flowTrackingData.uuid;
			_commandFactory.Get<QueueDailyDealsPurchaseCommand>().Execute(_dailyDealSetupVo, uuid);

			_purchaseInProgressRoot.ShowAfterDelay(0.3f);
			string productId = _dailyDealSetupVo.dailyDealPurchase.productId;
			_paymentService.BuyProduct(productId, _flowTrackingData, OnDailyDealPurchaseSuccess, OnDailyDealPurchaseFailure, onFraudSuspected);
		}

		private void OnDailyDealPurchaseSuccess(string productId) {
			StartCoroutine(OnDailyDealPurchaseSuccessRoutine(productId));
		}

		private IEnumerator OnDailyDealPurchaseSuccessRoutine(string productId) {
			// Consuming the queued purchase returns its record, whose purchase time is stored in
			// user progress before the overlay is hidden.
			DailyDealPurchase dailyDealPurchase = _commandFactory.Get<ConsumeDailyDealPurchaseCommand>().Execute(productId);
			_userDataModel.ModifyProgress(new SetTimeOfDailyDealPurchaseTransaction(dailyDealPurchase.purchaseTime));

			_purchaseInProgressRoot.Hide();

			BlockInputToken blockToken = _blockInputEngine.LockInput("daily deal coins animation");
			int coinAmount = dailyDealPurchase.coinProductAmount;
			yield return OnDailyDealPurchaseWasSuccessfulAnimation(coinAmount);
			_blockInputEngine.UnlockInput(blockToken);

			// The result carries the deal's coin amount. The rewards dialog lists those coins
			// first, then the deal's extra rewards, with no open-box phase.
			DismissOnResume(new Result(Result.UserAction.BuyDailyDeal, coinAmount));
			//show reward dialog
			yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(root => {
				var rewards = new List<RewardItemConfig> {
					new RewardItemConfig {
						type = RewardItemType.Coins.ToString(),
						amount = coinAmount
					}
				};
				rewards.AddRange(dailyDealPurchase.rewards);
				RewardsPanel.Config dialogConfig = new RewardsPanel.Config {
					hasOpenBoxPhase = false,
					descriptionText = L.Format(LocaKeys.SHOP_purchase_successful)
				};
				root.Configure(rewards, L.Format(LocaKeys.SHOP_general_shop_header), dialogConfig);
			});
		}

		private void OnDailyDealPurchaseFailure(PurchaseFailureReason failureReason) {
			StartCoroutine(OnDailyDealPurchaseFailureRoutine(failureReason));
		}

		private IEnumerator OnDailyDealPurchaseFailureRoutine(PurchaseFailureReason failureReason) {
			// The queued purchase is consumed before the cancellation check, so this runs on every
			// failure, including when the user cancels.
			string productId = _dailyDealSetupVo.dailyDealPurchase.productId;
			_commandFactory.Get<ConsumeDailyDealPurchaseCommand>().Execute(productId);

			_purchaseInProgressRoot.Hide();

			//maybe the only flow in which we don't want this to pop up is when the user cancels it manually
			if (failureReason == PurchaseFailureReason.UserCancelled) yield break;

			yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>().ExecuteAsync();
		}

		private Coroutine OnDailyDealPurchaseWasSuccessfulAnimation(int coinAmount) {
			return StartCoroutine(OnDailyDealPurchaseWasSuccessfulAnimationRoutine(coinAmount));
		}

		protected virtual IEnumerator OnDailyDealPurchaseWasSuccessfulAnimationRoutine(int coinAmount) {
			yield return null;
		}

		/// <summary>
		/// Tracks a "cancelled" funnel event only when tracking data was configured, then closes
		/// with a Cancel result.
		/// </summary>
		public virtual void HandleDismissButtonPressed() {
			if (_flowTrackingData != null) {
				_trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled", string.Empty, string.Empty, string.Empty);
			}

			Dismiss(new Result(Result.UserAction.Cancel));
		}

		protected override bool HandleBackButton() {
			if (_flowTrackingData != null) {
				_trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled", string.Empty, string.Empty, string.Empty);
			}

			Dismiss(new Result(Result.UserAction.Cancel));
			// Returning true marks the back press as handled after the same tracking and Cancel
			// dismissal as the dismiss button.
			return true;
		}

		/// <summary>
		/// Called when offline, when no coin products are returned and while waiting for the
		/// payment service. It can run several times in a row, since TrySetupPurchases and
		/// TrySetupDelayedRoutine both call it.
		/// </summary>
		protected abstract void OnNoConnection();

		/// <summary>
		/// Called when setup finds coin products and a payment service that is safe to shop.
		/// </summary>
		protected abstract void OnSetupComplete();
	}
}
