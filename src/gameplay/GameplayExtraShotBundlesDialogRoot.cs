/*
 * Runs the overlay dialog that sells extra-shot bundles for coins. It also offers a button for
 * buying more coins and a close button that asks the player to confirm quitting the game.
 * TrackHardCurrencyFunnel creates the funnel tracking data that both purchase routines later read
 * and extend. Configure stores the start parameters, applies tutorial mode and binds each bundle
 * button. A bundle purchase pauses game logic, spends coins, can animate coins flying onto the
 * bundle, adds packages to the inventory and dismisses with Ok. A confirmed quit dismisses with
 * Cancel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayExtraShotBundlesDialogRoot : AnimatedModalSceneRoot
    {
        public override ModalSceneType ModalSceneType
        {
            get { return ModalSceneType.Overlay; }
        }

        public Camera uiCamera;
        public BuyCoinsButton buyCoinsButton;
        public Button closeButton;
        public ExtraShotsBundleButton[] extraShotsBundleButtons;

        [Header("Tutorial")]
        public GameObject priceLabelCross;

        public GameObject freeLabel;

        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected ICoroutineRunner _coroutineRunner;


        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected AuxEnginesHolder _auxEnginesHolder;

        [Inject]
        protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;

        private bool _isShowingExtraShotsTutorial;
        private GameplayStartParameters _gameplayStartParameters;
        private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

        public override void OnPostConstruct()
        {
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);

            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
        }

        public void TrackHardCurrencyFunnel()
        {
            // Kept in a field because BuyCoinsRoutine and BuyPackageBundleRoutine reuse this same
            // tracking data for later funnel steps.
            _hardCurrencyFlowTrackingData =
                new HardCurrencyFlowTrackingData("extra_shots_package", "game", true, default);

            _commandFactory.Get<TrackHardCurrencyFunnelCommand>()
                .Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
        }

        public void Configure(GameplayStartParameters gameplayStartParameters,
            UpsellExtraShotsConfig upsellExtraShotsConfig, bool isShowingExtraShotsTutorial)
        {
            _gameplayStartParameters = gameplayStartParameters;
            _isShowingExtraShotsTutorial = isShowingExtraShotsTutorial;
            // In tutorial mode the coin button is disabled and the close button is hidden, and
            // HandleBackButton also ignores back presses then.
            buyCoinsButton.buyButton.interactable = !isShowingExtraShotsTutorial;
            closeButton.gameObject.SetActive(!isShowingExtraShotsTutorial);
            closeButton.AddClickListener(HandleCloseButton);

            // This check runs after the tutorial setting, so the flag disables the coin button
            // even outside the tutorial.
            if (_featureFlags.autoBuyIfEnoughCoinsBought)
            {
                buyCoinsButton.buyButton.interactable = false;
            }

            priceLabelCross.SetActive(isShowingExtraShotsTutorial);
            freeLabel.SetActive(isShowingExtraShotsTutorial);


            SetupExtraShotsBundles(upsellExtraShotsConfig);
        }

        protected override bool HandleBackButton()
        {
            // Returning true marks the back press as handled and opens the quit confirmation. In
            // tutorial mode, false is returned and nothing starts.
            if (!_isShowingExtraShotsTutorial)
            {
                HandleExtraShotsPanelCancel();
                return true;
            }

            return false;
        }

        private void HandleExtraShotsPanelCancel()
        {
            StartCoroutine(QuitRoutine());
        }

        private System.Collections.IEnumerator QuitRoutine()
        {
            ConfirmGameplayQuitCommand command = _commandFactory.Get<ConfirmGameplayQuitCommand>();
            yield return command.ExecuteAsync(_gameplayStartParameters);

            // If the player declines, nothing is resolved and the dialog stays open.
            if (command.IsConfirmed)
            {
                _commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(false, false);
                Dismiss(DefaultModalUserAction.Cancel);
            }
        }

        private void SetupExtraShotsBundles(UpsellExtraShotsConfig upsellExtraShotsConfig)
        {
            var bundles = upsellExtraShotsConfig.GetExtraShotBundles();
            // Bundles are read by button position, so the config must supply at least as many
            // bundles as there are buttons.
            for (var i = 0; i < extraShotsBundleButtons.Length; i++)
            {
                UpsellExtraShotsConfig.ExtraShotsBundle bundle = bundles[i];
                ExtraShotsBundleButton extraShotsBundleButton = extraShotsBundleButtons[i];

                extraShotsBundleButton.Configure(bundle);
                extraShotsBundleButton.buyButtonPressed.AddListener(HandleBuyBundlePressed);
            }
        }

        private void HandleBuyBundlePressed(UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            // This routine is started on the injected runner rather than with StartCoroutine. It
            // keeps running after its own Dismiss call so that it can remove the pause.
            _coroutineRunner.StartRoutine(BuyPackageBundleRoutine(bundle));
        }

        private void HandleBuyCoinsButtonPressed()
        {
            StartCoroutine(BuyCoinsRoutine());
        }

        private System.Collections.IEnumerator BuyCoinsRoutine()
        {
            // Game logic is paused while the coin shop is open. The pause is removed once the shop
            // command completes, so the add and remove calls stay paired.
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

            var flowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData, false);

            yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, true);
            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
        }

        private System.Collections.IEnumerator BuyPackageBundleRoutine(
            UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

            // For example, a bundle of 3 packages is tracked as extra_shots_3, with quantity 1 at
            // the bundle price.
            var itemName = $"extra_shots_{bundle.amountOfExtraShotsPackages}";

            _hardCurrencyFlowTrackingData.ProductSelected(itemName, 1, bundle.price);

            _commandFactory.Get<TrackHardCurrencyFunnelCommand>()
                .Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

            SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();

            yield return spendCoinsCommand.ExecuteAsync(bundle.price, _hardCurrencyFlowTrackingData);

            if (spendCoinsCommand.WasSuccessful)
            {
                // The flying-coins animation plays only when the spend succeeded by buying coins
                // automatically. It finishes before the statistics, the inventory and the
                // dismissal.
                if (spendCoinsCommand.HasSpentPurchasedCoinsAutomatically)
                {
                    yield return StartCoroutine(AnimateExtraShotsPurchase(bundle));
                }


                AddCoinsSpentToGameStatisticsCommand addCoinsSpentCommand =
                    _commandFactory.Get<AddCoinsSpentToGameStatisticsCommand>();
                addCoinsSpentCommand.Execute(bundle.price);

                // One package fewer than the bundle amount is added, so a bundle of 3 adds 2
                // packages to the inventory.
                _userDataModel.ModifyInventory(
                    new AddExtraShotsPackageTransaction(bundle.amountOfExtraShotsPackages - 1));

                Dismiss(DefaultModalUserAction.Ok);
            }

            // This line runs on both success and failure, so the pause added at the start is
            // removed in either case, even after Dismiss.
            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
        }

        private System.Collections.IEnumerator AnimateExtraShotsPurchase(
            UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            BlockInputToken lockInputToken = _blockInputEngine.LockInput("Purchase animation");
            // Unlike WaitForSeconds, this wait ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(0.3f);

            var iconsAmount = 5;

            ExtraShotsBundleButton extraShotsBundleButton = GetBundleButton(bundle);

            // Five coin icons fly from the coin button to this bundle's buy button. Both positions
            // are converted to screen points through the UI camera.
            Vector3 coinsTo = uiCamera.WorldToScreenPoint(extraShotsBundleButton.buyButton.transform.position);
            Vector3 coinsFrom = uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);

            Sequence sequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(iconsAmount,
                coinsFrom, coinsTo, _coinsShopDescriptionsConfig.GetIcon());
            // The label counts down by the price over exactly the icons' flight time, so the
            // number and the animation finish together.
            buyCoinsButton.coinsLabel.CountUpCoins(-1 * bundle.price, sequence.Duration());
            yield return sequence.WaitForCompletion();

            _blockInputEngine.UnlockInput(lockInputToken);
        }


        /// <summary>
        /// Returns the first button that represents the bundle, or null if none does.
        /// </summary>
        public ExtraShotsBundleButton GetBundleButton(UpsellExtraShotsConfig.ExtraShotsBundle bundle)
        {
            foreach (ExtraShotsBundleButton packageButton in extraShotsBundleButtons)
            {
                if (packageButton.IsRepresentingExtraShotsBundle(bundle))
                {
                    return packageButton;
                }
            }

            return null;
        }

        private void HandleCloseButton()
        {
            StartCoroutine(QuitRoutine());
        }

        /// <summary>
        /// Opening starts the panel transparent and 500 units lower. It then fades and slides the
        /// panel into place over 0.3 seconds, with the open sound at time zero.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.3f)
                    .From())
                .Insert(0, canvasGroup.transform.DOLocalMoveY(-500, 0.3f)
                    .From())
                .InsertCallback(0f,
                    () => AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN, false, 0, 1f, 1f, false));
        }

        protected override Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.2f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(-500, 0.2f));
        }

        /// <summary>
        /// Suspending hides the panel in 0.1 seconds and stops it taking input at time zero.
        /// </summary>
        protected override Sequence CreateSuspendSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, 0.1f))
                .Insert(0f, canvasGroup.transform.DOLocalMoveY(-500, 0.1f))
                .InsertCallback(0, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        /// <summary>
        /// Resuming waits 0.2 seconds, then restores alpha and position over 0.1 seconds. Input is
        /// re-enabled only at 0.3 seconds, when that tween ends.
        /// </summary>
        protected override Sequence CreateResumeSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0.2f, canvasGroup.DOFade(1f, 0.1f))
                .Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0, 0.1f))
                .InsertCallback(0.3f, () =>
                {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }
}
