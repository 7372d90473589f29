/*
 * Base for modal shop screens that sell coins and extended lives through the payment service.
 * After construction it wires dismissal, shows the coin balance and checks for connectivity and
 * payment setup. Subclasses draw each state through OnNoConnection and OnSetupComplete. A purchase
 * runs as a coroutine: show an in-progress overlay until the payment finishes, record the spend,
 * play the subclass animation with input locked, then close with a Result. Cancels from the button
 * or the back key are tracked in the payment funnel only when ConfigureFlowTrackingData was called
 * beforehand.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services.InAppPurchase;
using fenlevio.foundation;

namespace fenlevio.application
{
    public abstract class BaseShopRoot : AnimatedModalSceneRoot<BaseShopRoot.Result>
    {
        /// <summary>
        /// Value handed back on close; coinsBought is filled only for BuyCoins and stays 0
        /// otherwise.
        /// </summary>
        public struct Result
        {
            public enum UserAction
            {
                Cancel,
                BuyLives,
                BuyCoins,
                BuyExtendedLives,
                WatchVideoAd,
            }

            public UserAction actionType;
            public int coinsBought;

            public Result(UserAction actionType, int coinsBought = 0)
            {
                this.actionType = actionType;
                this.coinsBought = coinsBought;
            }
        }

        public Camera uiCamera;
        public Button dismissButton;
        public CoinsLabel coinsLabel;
        protected PaymentFlowTrackingData _flowTrackingData;

        [Inject] protected IPaymentService _paymentService;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected ConfigService _configService;
        [Inject] protected IReachabilityService _reachabilityService;
        [Inject] protected FeatureFlags _featureFlags;

        public override void OnPostConstruct()
        {
            dismissButton.AddClickListener(HandleDismissButtonPressed);
            coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            // Initialization is only attempted here; whether the service is ready is checked next
            // by polling IsSetup.
            _paymentService.TryInitialize();
            TrySetupPurchases();
        }

        public void ConfigureFlowTrackingData(PaymentFlowTrackingData flowTrackingData)
        {
            _flowTrackingData = flowTrackingData;
        }

        public override void SetZIndex(int zIndex)
        {
            base.SetZIndex(zIndex);
            // Keeps the shop's own camera ordered with its canvas, for example zIndex 5 gives
            // depth 5 plus CANVAS_Z_INDEX_OFFSET.
            uiCamera.depth = zIndex + CANVAS_Z_INDEX_OFFSET;
        }
        
        private void TrySetupPurchases()
        {
            // Offline or no coin products once setup is done both end in the no-connection state.
            // Setup not yet finished shows no-connection and starts polling.
            if (!_reachabilityService.IsOnline)
            {
                OnNoConnection();
                return;
            }

            var coinPackages = _paymentService.GetCoinProducts();

            if (coinPackages.Count == 0 && _paymentService.IsSetup)
            {
                OnNoConnection();
                return;
            }

            if (_paymentService.IsSetup)
            {
                OnSetupComplete();
            }
            else
            {
                OnNoConnection();
                StartCoroutine(TrySetupDelayedRoutine());
            }
        }

        /// <summary>
        /// Polls every 0.3 seconds of real time, so a paused timeScale does not stall it, then
        /// re-runs TrySetupPurchases, which checks the online state again.
        /// </summary>
        private IEnumerator TrySetupDelayedRoutine()
        {
            OnNoConnection();
            while (!_paymentService.IsSetup)
            {
                yield return new WaitForSecondsRealtime(0.3f);
            }
            
            TrySetupPurchases();
        }

        protected void BuyRealMoneyShopItem(string productId)
        {
            if (!_reachabilityService.IsOnline)
            {
                OnNoConnection();
                return;
            }
            // Online state is checked only when the purchase starts, not while the coroutine runs.
            StartCoroutine(BuyRealMoneyShopItemRoutine(productId));
        }
        
        private IEnumerator BuyRealMoneyShopItemRoutine(string productId)
        {
            var operation = _paymentService.BuyProduct(productId, _flowTrackingData);

            // Waits here until the payment operation has finished; the overlay command handles
            // showing and hiding the in-progress screen.
            yield return _commandFactory.Get<ShowInProgressWhilePaymentNotFinishedCommand>()
                                        .ExecuteAsync(operation);

            if (operation.wasSuccessful)
            {
                var priceAmount = _paymentService.GetPriceAmount(productId);

                _commandFactory.Get<RecordSpendDollarsCommand>().Execute(priceAmount);

                // Input stays locked for the whole success animation so the player cannot close or
                // buy again halfway through.
                var blockToken = _blockInputEngine.LockInput("coins animation");
                yield return OnPurchaseWasSuccessfulAnimation(productId);
                _blockInputEngine.UnlockInput(blockToken);
                var coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();
                // The extended-lives product is told apart by its configured product id; any other
                // successful product is treated as a coin package.
                if (coinsShopConfig.GetExtendedLivesProductId() == productId)
                {
                    DismissOnResume(new Result(Result.UserAction.BuyExtendedLives));
                }
                else
                {
                    var coinsAmount = GetCoinsAmount(productId);
                    DismissOnResume(new Result(Result.UserAction.BuyCoins, coinsAmount));
                }

                // The success dialog is shown after the shop has already been asked to close with
                // its result.
                yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync(null, null);
            }
            else
            {
                // A user cancel ends quietly; every other failure reason shows the failure dialog.
                if (operation.failureReason == PurchaseFailureReason.UserCancelled)
                {
                    yield break;
                }
                yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseFailedRoot>>().ExecuteAsync(null, null);
            }
        }

        private Coroutine OnPurchaseWasSuccessfulAnimation(string productId)
        {
            return StartCoroutine(OnPurchaseWasSuccessfulAnimationRoutine(productId));
        }

        /// <summary>
        /// Default success animation waits a single frame; subclasses override it to animate the
        /// purchased goods.
        /// </summary>
        protected virtual IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId)
        {
            yield return null;
        }
        
        /// <summary>
        /// Looks up the product in the coin package list and returns its total coins. Any product
        /// not found there, such as the extended-lives product, logs an error and yields 0.
        /// </summary>
        protected int GetCoinsAmount(string productId)
        {
            int coinAmount = 0;
            var coinPackages = _paymentService.GetCoinProducts();
            var package = coinPackages.Find(p => p.configEntry.ProductId == productId);
            if (package != null)
            {
                coinAmount = package.configEntry.CalculateTotalCoins();
            }
            else
            {
                SBDebug.LogError("Trying to get coins from a non-coin product", productId);
            }

            return coinAmount;
        }
        
        public virtual void HandleDismissButtonPressed()
        {
            if (_flowTrackingData != null)
            {
                _trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled", string.Empty, string.Empty, string.Empty);
            }
            Dismiss(new Result(Result.UserAction.Cancel));
        }

        /// <summary>
        /// Does the same as the dismiss button and returns true.
        /// </summary>
        protected override bool HandleBackButton()
        {
            if (_flowTrackingData != null)
            {
                _trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled", string.Empty, string.Empty, string.Empty);
            }
            Dismiss(new Result(Result.UserAction.Cancel));
            return true;
        }

        protected abstract void OnNoConnection();
        protected abstract void OnSetupComplete();
    }
}
