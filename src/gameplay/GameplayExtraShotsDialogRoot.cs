/*
 * Runs the extra-shots modal shown during gameplay. The player can buy a shots package with coins,
 * open the coins shop, spin the in-game wheel, or confirm quitting. Each path that finishes the
 * dialog calls Dismiss with a Result that carries its outcome and, where there is one, the
 * package. TrackHardCurrencyFunnel fills the shared tracking data that the coin purchase and shop
 * routines read later, so it should run before them. The coin purchase and shop routines pause
 * game logic for as long as their nested flows run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayExtraShotsDialogRoot : AnimatedModalSceneRoot<GameplayExtraShotsDialogRoot.Result>
    {
        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        /// <summary>
        /// Outcome handed back through Dismiss. Cancel is built without a package, so its package
        /// field keeps its default value.
        /// </summary>
        public struct Result
        {
            public enum Type
            {
                BuyPackage,
                Cancel,
                WonPackage
            }

            public readonly Type type;
            public readonly ExtraShotsPackageConfig package;

            public Result(Type type, ExtraShotsPackageConfig package = default)
            {
                this.type = type;
                this.package = package;
            }
        }

        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected AuxEnginesHolder _auxEnginesHolder;
        [Inject] protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;
        [Inject] protected PowerUpsModel _powerUpsModel;
        [Inject] protected IDateTimeService _dateTimeService;

        public Camera uiCamera;
        public ExtraShotsPanel extraShotsPanel;
        public BuyCoinsButton buyCoinsButton;
        public Button ingameWheelButton;
        public Transform ingameWheelButtonTutorialButton;

        /// <summary>
        /// Created by TrackHardCurrencyFunnel and then passed to the shop and spend commands. Until
        /// TrackHardCurrencyFunnel runs, it holds its default value.
        /// </summary>
        HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;
        /// <summary>
        /// Set in Configure; it disables back-button cancelling and the coins button while the
        /// tutorial is shown.
        /// </summary>
        bool _isShowingExtraShotsTutorial;
        GameplayStartParameters _gameplayStartParameters;

        /// <summary>
        /// Wires the panel and button signals to their handlers and binds the coins label to the
        /// user's inventory. The wheel button always opens the wheel without its tutorial.
        /// </summary>
        public override void OnPostConstruct()
        {
            extraShotsPanel.cancelSignal.AddListener(HandleExtraShotsPanelCancel);
            extraShotsPanel.packageSelectedSignal.AddListener(HandleExtraShotsPanelPackageSelected);
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            ingameWheelButton.AddClickListener(() => ShowIngameWheelRoutine(false));
        }

        /// <summary>
        /// Opens the in-game wheel over this dialog; extra shots won on it end this dialog with
        /// WonPackage.
        /// </summary>
        public Coroutine ShowIngameWheelRoutine(bool showIngameTutorial)
        {
            return StartCoroutine(IngameWheelRoutine(showIngameTutorial));
        }

        /// <summary>
        /// Builds the wheel packages first and passes them into Configure when the dialog opens.
        /// Any wheel result other than WonExtraShots leaves this dialog open and unchanged.
        /// </summary>
        IEnumerator IngameWheelRoutine(bool showIngameTutorial)
        {
            var wheelPackages = _commandFactory.Get<PrepareIngameWheelExtraShotsCommand>().Execute();
            var wheelDialogCommand = _commandFactory.Get<ShowModalDialogCommand<IngameWheelDialogRoot, IngameWheelDialogRoot.Result>>();
            yield return wheelDialogCommand.ExecuteAsync(root => root.Configure(showIngameTutorial, wheelPackages));

            if (wheelDialogCommand.UserAction.type == IngameWheelDialogRoot.Result.Type.WonExtraShots)
            {
                Dismiss(new Result(Result.Type.WonPackage, wheelDialogCommand.UserAction.package));
            }
        }

        /// <summary>
        /// Starts a new funnel record for the "extra_shots" source and logs its Show step. Calling
        /// it again replaces the earlier record.
        /// </summary>
        public void TrackHardCurrencyFunnel()
        {
            _hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("extra_shots", "game", true, default(TierPath));
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
        }

        /// <summary>
        /// Returns true after starting the quit confirmation. While the tutorial is showing, it
        /// does nothing and returns false.
        /// </summary>
        protected override bool HandleBackButton()
        {
            if (!_isShowingExtraShotsTutorial)
            {
                HandleExtraShotsPanelCancel();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the other routines here, the purchase routine is started on the injected
        /// coroutine runner, not on this component.
        /// </summary>
        void HandleExtraShotsPanelPackageSelected(ExtraShotsPackageConfig packageConfig)
        {
            _coroutineRunner.StartRoutine(BuyPackageRoutine(packageConfig));
        }

        void HandleExtraShotsPanelCancel()
        {
            StartCoroutine(QuitRoutine());
        }

        /// <summary>
        /// Nothing happens unless the player confirms the quit. On confirmation, the life-at-risk
        /// command runs with both flags false before the dialog is dismissed as Cancel.
        /// </summary>
        IEnumerator QuitRoutine()
        {
            ConfirmGameplayQuitCommand command = _commandFactory.Get<ConfirmGameplayQuitCommand>();

            yield return command.ExecuteAsync(_gameplayStartParameters);

            if (command.IsConfirmed)
            {
                _commandFactory.Get<ResolveLifeAtRiskCommand>().Execute(false, false);

                Dismiss(new GameplayExtraShotsDialogRoot.Result(Result.Type.Cancel));
            }
        }

        /// <summary>
        /// Stores the start parameters that QuitRoutine later hands to the confirmation command.
        /// The coins button is interactable only when the tutorial is off. The
        /// autoBuyIfEnoughCoinsBought flag disables it in every case.
        /// </summary>
        public void Configure(ExtraShotsPanelConfig panelConfig, GameplayStartParameters gameplayStartParameters, bool isShowingExtraShotsTutorial)
        {
            _gameplayStartParameters = gameplayStartParameters;
            _isShowingExtraShotsTutorial = isShowingExtraShotsTutorial;

            extraShotsPanel.Configure(new ExtraShotsPanel.ExtraShotsPanelConfig { packages = panelConfig.packages }, isShowingExtraShotsTutorial);
            buyCoinsButton.buyButton.interactable = !isShowingExtraShotsTutorial;

            if (_featureFlags.autoBuyIfEnoughCoinsBought)
            {
                buyCoinsButton.buyButton.interactable = false;
            }
        }

        void HandleBuyCoinsButtonPressed()
        {
            StartCoroutine(BuyCoinsRoutine());
        }

        /// <summary>
        /// Pauses game logic while the coins shop is open and resumes it after the shop command
        /// finishes, whatever the outcome. The second argument to ExecuteAsync is passed through as
        /// true.
        /// </summary>
        IEnumerator BuyCoinsRoutine()
        {
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

            var flowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData);
            yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, true);

            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
        }

        /// <summary>
        /// Logs the ChooseProduct step under the name "extra_shots_" plus the package name, with
        /// quantity 1 and the package price. It then waits for the spend command. The game-logic
        /// pause is removed whether or not the spend succeeds.
        /// </summary>
        IEnumerator BuyPackageRoutine(ExtraShotsPackageConfig packageConfig)
        {
            _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

            var itemName = $"extra_shots_{packageConfig.packageName}";
            _hardCurrencyFlowTrackingData.ProductSelected(itemName, 1, packageConfig.price);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

            var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();

            yield return spendCoinsCommand.ExecuteAsync(packageConfig.price, _hardCurrencyFlowTrackingData);

            // On a failed spend the dialog stays open and nothing is added to statistics.
            if (spendCoinsCommand.WasSuccessful)
            {
                // The coin-flight animation plays only when the spend used coins bought
                // automatically. It finishes before statistics are updated and the dialog is
                // dismissed.
                if (spendCoinsCommand.HasSpentPurchasedCoinsAutomatically)
                {
                    yield return StartCoroutine(AnimateExtraShotsPurchase(packageConfig));
                }

                _commandFactory.Get<AddCoinsSpentToGameStatisticsCommand>().Execute(packageConfig.price);
                Dismiss(new Result(Result.Type.BuyPackage, packageConfig));
            }

            _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
        }

        /// <summary>
        /// Locks input for the whole animation and waits 0.3 s of real time first, so the wait
        /// still runs while game logic is paused.
        /// </summary>
        private IEnumerator AnimateExtraShotsPurchase(ExtraShotsPackageConfig packageConfig)
        {
            var lockInputToken = _blockInputEngine.LockInput("Purchase animation");

            yield return new WaitForSecondsRealtime(0.3f);

            // Five icons fly from the coins button to the selected package button. Both positions
            // are turned into screen points through uiCamera.
            int iconsAmount = 5;
            ExtraShotsPackageButton packageButton = extraShotsPanel.GetPackageButton(packageConfig);
            Vector3 coinsTo = uiCamera.WorldToScreenPoint(packageButton.button.transform.position);
            Vector3 coinsFrom = uiCamera.WorldToScreenPoint(buyCoinsButton.transform.position);
            var sequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(iconsAmount, coinsFrom, coinsTo, _coinsShopDescriptionsConfig.GetIcon());
            // The label counts down by the price over the full sequence length. For a price of
            // 900, it counts by -900 over that duration.
            buyCoinsButton.coinsLabel.CountUpCoins(-1 * packageConfig.price, sequence.Duration(true));
            yield return sequence.WaitForCompletion();

            _blockInputEngine.UnlockInput(lockInputToken);
        }

        /// <summary>
        /// Fades in from transparent while the dialog rises from a local Y of -500 over 0.3 s, and
        /// plays the menu-open sound at the start.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            Sequence sequence = TweenFactory.UISequence()
                                            .SetAutoKill(true)
                                            .SetRecyclable(true)
                                            .Insert(0.0f, canvasGroup.DOFade(0.0f, 0.3f).From())
                                            .Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500.0f, 0.3f).From())
                                            .InsertCallback(0.0f,
                                                            () =>
                                                            {
                                                                AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
                                                            });

            return sequence;
        }

        /// <summary>
        /// Reverses the opening motion in 0.2 s: the dialog fades out and drops to a local Y of
        /// -500.
        /// </summary>
        protected override Sequence CreateCloseSequence()
        {
            Sequence sequence = TweenFactory.UISequence()
                                            .SetAutoKill(true)
                                            .SetRecyclable(true)
                                            .Insert(0.0f, canvasGroup.DOFade(0.0f, 0.2f))
                                            .Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500.0f, 0.2f));

            return sequence;
        }

        /// <summary>
        /// Hides the dialog in 0.1 s and turns off interaction and raycast blocking at once, so
        /// clicks reach whatever is shown above it.
        /// </summary>
        protected override Sequence CreateSuspendSequence()
        {
            Sequence sequence = TweenFactory.UISequence()
                                            .SetAutoKill(true)
                                            .SetRecyclable(true)
                                            .Insert(0.0f, canvasGroup.DOFade(0.0f, 0.1f))
                                            .Insert(0.0f, canvasGroup.transform.DOLocalMoveY(-500.0f, 0.1f))
                                            .InsertCallback(0.0f,
                                                            () =>
                                                            {
                                                                canvasGroup.interactable = false;
                                                                canvasGroup.blocksRaycasts = false;
                                                            });

            return sequence;
        }

        /// <summary>
        /// Waits 0.2 s, then fades back in and returns to Y 0 over 0.1 s. Input is re-enabled only
        /// at 0.3 s, when the motion ends.
        /// </summary>
        protected override Sequence CreateResumeSequence()
        {
            Sequence sequence = TweenFactory.UISequence()
                                            .SetAutoKill(true)
                                            .SetRecyclable(true)
                                            .Insert(0.2f, canvasGroup.DOFade(1.0f, 0.1f))
                                            .Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0.0f, 0.1f))
                                            .InsertCallback(0.3f,
                                                            () =>
                                                            {
                                                                canvasGroup.interactable = true;
                                                                canvasGroup.blocksRaycasts = true;
                                                            });

            return sequence;
        }

        /// <summary>
        /// Package list supplied to Configure. Configure copies it into the panel's own config
        /// type.
        /// </summary>
        public struct ExtraShotsPanelConfig
        {
            public ExtraShotsPackageConfig[] packages;
        }
    }
}
