/*
 * Runs the coin-wheel dialog. OnPostConstruct builds the segment list from config, wires the
 * buttons and the spin panel, and sets _setupComplete so that Update can poll the ticket state
 * every frame. A spin request either uses a held ticket or first buys one with coins. SpinRoutine
 * then locks input and picks a result, using a queued predetermined index if there is one. It
 * animates the wheel and shows the reward dialog, followed by the jackpot dialog if there is one.
 * _isWheelSpinning connects that coroutine to the UI state machine. One tracking-data object
 * carries the hard-currency funnel from the show step through to the purchase.
 */
using System.Collections;
using System.Collections.Generic;

using Alsanor.Signals;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using TMPro;
using fenlevio.application;
using fenlevio.foundation;


namespace fenlevio.city
{
    public class CoinWheelPanel : MonoBehaviour
    {
        /// <summary>
        /// Passed to the spin command with every spin. If SetPanelTrackingOrigin is never called it
        /// stays at its default, Map.
        /// </summary>
        public enum OpenPanelOrigin
        {
            Map,
            ButtonSwitch,
            AutomaticAdwheelSwitch
        }

        /// <summary>
        /// UpdateUIState only reacts to a change of state. Resetting to None therefore makes the
        /// next Update reapply the arrow, the buy button and the trader message.
        /// </summary>
        private enum UIState
        {
            None,
            SpinAvailable,
            IsSpinning,
            WaitingForSpin
        }

        [Inject]  protected UserDataModel _userData;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected ConfigService _configService;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected IAudioEngine _audioEngine;
        [Inject] protected IHelpshiftService _helpshiftService;
        [Inject] protected AuxEnginesHolder _auxEnginesHolder;
        [Inject] protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;


        public Button closeButton;
        public Button buyButton;
        public Button infoButton;


        public WheelDialogSpinPanel spinPanel;
        public AdWheelDialogJackpotPanel jackpotPanel;

        public SpinningWheelButtonArrowBehaviour spinButtonArrow;

        public TraderBehaviour traderBehaviour;

        public Transform wheelPanel;
        public Transform leftRope;
        public Transform rightRope;

        public RewardBoxDescriptionConfig coinWheelRewardBoxDescriptionConfig;
        public Transform coinFromPositionPivot;

        public Camera uiCamera;

        public Button freeSpinButton;
        public Signal OnCloseButtonSignal = new Signal();

        private UIState _currentUIState;

        private OpenPanelOrigin _currentOrigin;

        private List<WheelSegmentData> _wheelRewardList;
        /// <summary>
        /// True from the start of SpinRoutine until both reward dialogs have closed. While it is
        /// set, ValidateUIState reports IsSpinning whatever tickets the user holds.
        /// </summary>
        private bool _isWheelSpinning;
        /// <summary>
        /// Stops Update from calling ValidateUIState before the injected services and the segment
        /// list are ready.
        /// </summary>
        private bool _setupComplete;

        /// <summary>
        /// A first-in, first-out queue. Each spin removes and uses its first entry, and an empty
        /// queue means the spin command gets -1.
        /// </summary>
        private List<int> _predeterminedSpinIndexes = new List<int>();
        private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;


        public void OnPostConstruct()
        {
            CoinWheelConfig config = _configService.GetConfig<CoinWheelConfig>();
            // The id is read once here and captured by the info-button lambda below.
            string faqPublishId = config.winningOddsFaqPublishId;
            closeButton.AddClickListener(HandleCloseButtonClicked);
            buyButton.AddClickListener(HandleBuyButtonClicked);
            infoButton.AddClickListener(() =>
            {
                _helpshiftService.ShowSingleFAQ(faqPublishId);
            });

            // Computed once. The same list goes to spinPanel and is later indexed with
            // spinResult.index, so the wheel's segment order and the reward lookup stay aligned.
            _wheelRewardList = _commandFactory.Get<WheelCalculateSegmentDataListCommand>().Execute(config);

            spinPanel.Setup(_wheelRewardList);
            spinPanel.requestSpinSignal.AddListener(HandleRequestSpin);

            SetWheelUnlocked(true);

            // The jackpot bar starts from the counter saved in the coin-wheel inventory.
            jackpotPanel.SetJackpotLevel(_userData.GetInventory().GetCoinWheelInventory().GetJackpotBarCounter());

            // CI_RegisterDebugButtons is the only shown code that makes this button visible.
            freeSpinButton.gameObject.SetActive(false);

            // BuySpinRoutine modifies and reuses this object, so setup has to finish before any
            // purchase.
            _hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("coin_wheel_spin", "city_map");
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>()
                .Execute(_hardCurrencyFlowTrackingData,
                    HardCurrencyFunnelStep.Show);

            _setupComplete = true;
        }

        /// <summary>
        /// Replaces the whole queue, dropping any entries not yet used. The elements are copied, so
        /// later changes to the caller's list have no effect. A null argument makes AddRange throw.
        /// </summary>
        public void Configure(List<int> predeterminedSpinIndexes)
        {
            _predeterminedSpinIndexes.Clear();
            _predeterminedSpinIndexes.AddRange(predeterminedSpinIndexes);
        }

        public void OnHandleSwitchToBackground()
        {
            _currentUIState = UIState.None;
        }

        public void SetPanelTrackingOrigin(OpenPanelOrigin origin)
        {
            _currentOrigin = origin;
        }

        protected void Update()
        {
            if (_setupComplete)
            {
                ValidateUIState();
            }
        }

        private void HandleBuyButtonClicked()
        {
            BuySpin();
        }

        private void BuySpin()
        {
            StartCoroutine(BuySpinRoutine());
        }

        /// <summary>
        /// Records the product choice for the funnel, then waits for the coin spend. Success grants
        /// one spin ticket and starts the spin. Failure only stops the wheel.
        /// </summary>
        private IEnumerator BuySpinRoutine()
        {
            CoinWheelConfig coinWheelConfig = _configService.GetConfig<CoinWheelConfig>();
            int costPerSpin = coinWheelConfig.costPerSpin;

            _hardCurrencyFlowTrackingData.ProductSelected("coin_wheel_spin", 1, costPerSpin);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>()
                .Execute(_hardCurrencyFlowTrackingData,
                    HardCurrencyFunnelStep.ChooseProduct);

            SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
            // The yield waits for the spend to finish, so WasSuccessful is read only after it has
            // completed.
            yield return spendCoinsCommand.ExecuteAsync(costPerSpin, _hardCurrencyFlowTrackingData);

            if (spendCoinsCommand.WasSuccessful)
            {
                _userData.ModifyInventory(new CoinWheelSpinTicketTransaction(1));
                Spin();

                // StartCoroutine runs SpinRoutine up to its first yield. Input is therefore
                // already locked and the wheel is turning when the icons launch.
                AnimateFlyingIcons(costPerSpin);
            }
            else
            {
                spinPanel.StopWheel();
            }
        }

        private void AnimateFlyingIcons(int costPerSpin)
        {
            // Both anchors are turned into screen points through uiCamera before they go to the
            // overlay engine.
            Vector3 screenSpace = uiCamera.WorldToScreenPoint(coinFromPositionPivot.position);

            Vector3 buttonPosition = uiCamera.WorldToScreenPoint(buyButton.transform.position);

            _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(costPerSpin,
                screenSpace, buttonPosition, _coinsShopDescriptionsConfig.GetIcon(), false, true);
        }

        /// <summary>
        /// Priority order: spinning first, then an available ticket, otherwise waiting for a
        /// purchase.
        /// </summary>
        private void ValidateUIState()
        {
            // the wheel handling is a bit tricky since the state after dialog view got closed has to be 
            // like a fresh start, the other atstates do get show only once in a session
            if (_isWheelSpinning)
            {
                UpdateUIState(UIState.IsSpinning);
            }
            else if (CoinWheelQueries.HasASpinTicket(_userData))
            {
                UpdateUIState(UIState.SpinAvailable);
            }
            else
            {
                UpdateUIState(UIState.WaitingForSpin);
            }
        }

        private void UpdateUIState(UIState uiState)
        {
            // Because of this guard, the trader sequence is not killed and restarted every frame
            // while the state stays the same.
            if (_currentUIState != uiState)
            {
                _currentUIState = uiState;
                // The arrow shows only in SpinAvailable and the buy button only in WaitingForSpin.
                // Both are hidden while spinning and in None.
                spinButtonArrow.SetArrowVisible(uiState == UIState.SpinAvailable);
                buyButton.gameObject.SetActive(uiState == UIState.WaitingForSpin);

                switch (uiState)
                {
                    case UIState.WaitingForSpin:
                        // The cost is read fresh from config each time this state is entered, so
                        // the speech text matches the price BuySpinRoutine charges.
                        CoinWheelConfig coinWheelConfig = _configService.GetConfig<CoinWheelConfig>();
                        int cost = coinWheelConfig.costPerSpin;
                        traderBehaviour.SetTraderMessage(true, L.Format(LocaKeys.WHEEL_diamond_speech, cost));
                        break;
                    case UIState.SpinAvailable:
                        traderBehaviour.SetTraderMessage(true, L.Format(LocaKeys.WHEEL_diamond_spin_available));
                        break;
                    // None falls through to default, which hides the trader.
                    case UIState.None:
                    default:
                        traderBehaviour.SetTraderMessage(false, string.Empty);
                        break;
                }
            }
        }

        private void SetWheelUnlocked(bool isUnlocked)
        {
            spinPanel.SetWheelUnlocked(isUnlocked);
        }

        /// <summary>
        /// Listens to the spin panel's request signal. A held ticket spins at once; otherwise the
        /// spin goes through the coin purchase.
        /// </summary>
        private void HandleRequestSpin()
        {
            bool hasSpinTicket = CoinWheelQueries.HasASpinTicket(_userData);

            if (hasSpinTicket)
            {
                Spin();
            }
            else
            {
                BuySpin();
            }
        }

        private void Spin()
        {
            StartCoroutine(SpinRoutine());
        }

        private IEnumerator SpinRoutine()
        {
            string breadcrumb = "Coin wheel spin";
            SBDebug.AddBreadcrumb(breadcrumb);
            BlockInputToken blockInputToken = _blockInputEngine.LockInput(breadcrumb);

            _isWheelSpinning = true;

            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();

            // -1 means no forced result. For example, after Configure([3, 0]), the first spin
            // forces index 3, the second index 0, and the third passes -1.
            int predeterminedSpinIndex = -1;
            if (_predeterminedSpinIndexes.Count > 0)
            {
                predeterminedSpinIndex = _predeterminedSpinIndexes[0];
                _predeterminedSpinIndexes.RemoveAt(0);
            }

            WheelSpinResult spinResult = _commandFactory.Get<CoinWheelSpinCommand>().Execute(_wheelRewardList,
                predeterminedSpinIndex, _currentOrigin);

            // The jackpot bar animates at the same time as the wheel.
            jackpotPanel.AnimateToJackpotLevel(spinResult.jackpotLevel);

            yield return spinPanel.SpinToIndex(spinResult.index);

            // A realtime wait, so the pause is one second even if Time.timeScale changes.
            yield return new WaitForSecondsRealtime(1f);

            _audioEngine.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);
            yield return spinPanel.PlayFlashWheelEntryAnimation(spinResult.index);

            // Input is unlocked before the reward dialogs so the user can close them. The routine
            // waits for each dialog in turn.
            _blockInputEngine.UnlockInput(blockInputToken);

            yield return StartCoroutine(ShowWheelRewards(_wheelRewardList[spinResult.index]));

            // jackpotRewards is null when this spin filled no jackpot. When it is set, the bar
            // resets to 0 before the jackpot dialog opens.
            if (null != spinResult.jackpotRewards)
            {
                jackpotPanel.SetJackpotLevel(0);

                yield return StartCoroutine(ShowWheelJackpotRewards(spinResult.jackpotRewards));
            }

            // The resource bar labels were frozen at the start of the spin and update again only
            // after every dialog is done.
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();

            // Clearing the flag lets the next Update move back to SpinAvailable or WaitingForSpin.
            _isWheelSpinning = false;

            PostSpin();
        }

        private IEnumerator ShowWheelRewards(WheelSegmentData wheelRewardData)
        {
            //wait until user closes dialog
            yield return _commandFactory
                .Get<ShowModalDialogCommand<WheelRewardsDialogRoot>>()
                .ExecuteAsync(root => { root.Configure(wheelRewardData, false); }, null);
        }

        private IEnumerator ShowWheelJackpotRewards(List<RewardItemConfig> wheelRewardsData)
        {
            //wait until user closes dialog
            yield return _commandFactory
                .Get<ShowModalDialogCommand<WheelJackpotRewardsDialogRoot>>()
                .ExecuteAsync(root => { root.Configure(wheelRewardsData, false, coinWheelRewardBoxDescriptionConfig); },
                    null);
        }

        /// <summary>
        /// Completes the first-spin tutorial after a finished spin. The check means the transaction
        /// is issued only while the tutorial is incomplete.
        /// </summary>
        private void PostSpin()
        {
            IUserProgressReadonly progress = _userData.GetProgress();

            if (!progress.IsTutorialCompleted(Tutorials.COIN_WHEEL_SPIN_1))
            {
                // this ignores tutorial position and executes always
                _userData.ModifyProgress(new CompleteTutorialTransaction(Tutorials.COIN_WHEEL_SPIN_1));
            }
        }

        /// <summary>
        /// All four tweens start at 0 and last 0.6s. From(true) makes the panels start 300 units
        /// above their resting Y and drop back. The ropes start at a Y scale of 0.6 and spring back
        /// to their current scale, each with an elastic ease.
        /// </summary>
        public Sequence CreateOpenSequence()
        {
            return TweenFactory.UISequence()
                .Insert(0, wheelPanel.DOLocalMoveY(300, .6f)
                    .From(true)
                    .SetEase(Ease.OutElastic, 1.7f, .3f))
                .Insert(0, jackpotPanel.transform.DOLocalMoveY(300, .6f)
                    .From(true)
                    .SetEase(Ease.OutElastic, 1.7f, .3f))
                .Insert(0, leftRope.DOScaleY(.6f, .6f)
                    .From()
                    .SetEase(Ease.OutElastic, 1.7f, .3f))
                .Insert(0, rightRope.DOScaleY(.6f, .6f)
                    .From()
                    .SetEase(Ease.OutElastic, 1.7f, .3f));
        }

        private void HandleCloseButtonClicked()
        {
            // The panel does not close itself; whoever listens to this signal does.
            OnCloseButtonSignal.Dispatch();
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled away unless
        /// SPIRIT_BUBBLES_CI is defined.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_RegisterDebugButtons()
        {
            freeSpinButton.gameObject.SetActive(true);
            freeSpinButton.AddClickListener(() => { CI_HandleFreeSpinCheat(); });
        }

        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_HandleFreeSpinCheat()
        {
            // Debug cheat that changes inventory through a dedicated transaction.
            _userData.ModifyInventory(new CI_CoinWheelFreeSpinTransaction());
        }
    }
}
