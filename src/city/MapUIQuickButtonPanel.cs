/*
 * City map panel of quick buttons for the shop, the wheel, three timed-event tracks, the piggy
 * bank and debug. Setup wires each button once and hooks badges to the matching providers from the
 * given NotificationCountProviders, so it must run before Refresh, Show or Hide. Refresh
 * re-evaluates piggy bank visibility and retries the wheel button if it was hidden. Show and Hide
 * build staggered tween sequences over the active entries of orderedQuickButtons, and each first
 * finishes the other's running sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MapUIQuickButtonPanel : MonoBehaviour
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ITimedEventsService _timedEventsService;
        
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected CommandFactory _commandFactory;
        
        [Inject]
        protected ConfigService _configService;
        
        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        [Header("Quick buttons")]
        public MapUIQuickButton shopButton;
        public MapUIQuickButton wheelButton;
        public MapUIEventQuickButton eventGameplayButton;
        public MapUIEventQuickButton eventOfferButton;
        public MapUIQuickButton piggyButton;
        public MapUIEventQuickButton eventSmallButton;
        public MapUIQuickButton debugButton;
        /// <summary>
        /// Sets the order in which Show and Hide stagger the buttons; only entries whose GameObject
        /// is active are animated.
        /// </summary>
        public List<MapUIQuickButton> orderedQuickButtons;
        public GridLayoutGroup gridLayout;

        [Header("Overlays")]
        public Image wheelDoubleRewardIcon;

        private Sequence _showSequence;
        private Sequence _hideSequence;
        private Coroutine _delayedShowRoutine;
        private NotificationCountProviders _notificationCountProviders;

        /// <summary>
        /// Each event button is bound to a single event here; Refresh does not rerun event setup,
        /// so events that appear later are not picked up.
        /// </summary>
        public void Setup([NotNull] NotificationCountProviders notificationCountProviders)
        {
            _notificationCountProviders = notificationCountProviders;

            SetupShopButton();
            SetupWheelButton();
            SetupEventButton<GameplayEventNotificationCountProvider>(eventGameplayButton, TimedEventConstants.ParallelTimedEventsTrack.Gameplay);
            SetupEventButton<OfferEventNotificationCountProvider>(eventOfferButton, TimedEventConstants.ParallelTimedEventsTrack.Offer);
            SetupPiggyButton();
            SetupEventButton<SmallEventNotificationCountProvider>(eventSmallButton, TimedEventConstants.ParallelTimedEventsTrack.Small);
            SetupDebugButton();
        }

        public void Refresh()
        {
            UpdatePiggyButton();
            ReCheckWheelButtonSetup();
            // The visibility changes above alter the grid's children, so the layout is marked for
            // rebuild.
            LayoutRebuilder.MarkLayoutForRebuild(gridLayout.transform as RectTransform);
        }

        public void Show()
        {
            // The routine handle is kept so that Hide can stop a show that is still waiting.
            _delayedShowRoutine = StartCoroutine(DelayedShowRoutine());
        }

        private IEnumerator DelayedShowRoutine()
        {
            // Waits frame by frame while input is blocked, so the show starts only after the block
            // lifts.
            while (_blockInputEngine.IsBlocked())
            {
                yield return null;
            }            

            if (_hideSequence != null)
            {
                // Completing the hide jumps its tweens to their end positions before the show
                // tweens start from there.
                _hideSequence.Complete();
            }

            _showSequence = TweenFactory.UISequence();
            
            int visibleButtonCount = 0;

            for (int i = 0; i < orderedQuickButtons.Count; i++)
            {
                MapUIQuickButton button = orderedQuickButtons[i];
                if (button.gameObject.activeSelf)
                {
                    // Each active button starts 0.05 s after the previous active one; with buttons
                    // 1 and 3 active and 2 inactive, they start at 0 s and 0.05 s, because
                    // inactive buttons add no delay.
                    _showSequence.Insert(visibleButtonCount * 0.05f, button.GetShowAnimation());
                    visibleButtonCount++;
                }
            }
        }

        public void Hide()
        {
            if (_delayedShowRoutine != null)
            {
                // Stops a show still waiting on the input block, so that it cannot run after this
                // hide.
                StopCoroutine(_delayedShowRoutine);
            }

            if (_showSequence != null)
            {
                _showSequence.Complete();
            }
            
            _hideSequence = TweenFactory.UISequence();
            
            int visibleButtonCount = 0;

            for (int i = 0; i < orderedQuickButtons.Count; i++)
            {
                MapUIQuickButton button = orderedQuickButtons[i];
                if (button.gameObject.activeSelf)
                {
                    _hideSequence.Insert(visibleButtonCount * 0.05f, button.GetHideAnimation());
                    visibleButtonCount++;
                }
            }
        }

        private void SetupNotificationCountListener<TProvider>(MapUIQuickButton quickButton) where TProvider : BaseNotificationCountProvider
        {
            // TProvider must be one of the registered providers; otherwise Get returns null and
            // the access below fails.
            TProvider provider = _notificationCountProviders.Get<TProvider>();
            // The listener reads the provider's current count each time the signal fires; nothing
            // here sets the badge before the first signal.
            provider.NotificationCountChangedSignal.AddListener(
                () =>
                {
                    int notificationCount = provider.GetNotificationCount();
                    quickButton.SetNotificationCount(notificationCount);
                });
        }

        private void SetupShopButton()
        {
            SetupNotificationCountListener<DailyDealsNotificationCountProvider>(shopButton);
            shopButton.AddClickListener(HandleShopButton);
        }

        private void HandleShopButton()
        {
            var flow = new HardCurrencyFlowTrackingData("shop", "city_shop_button");
            var data = new PaymentFlowTrackingData(flow);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(data, false);
        }

        private void SetupWheelButton()
        {
            // The wheel button appears only when video ads are enabled and the ad wheel feature is
            // unlocked; the listener, label routine and click handler are attached only in that
            // case.
            bool isVideoAdsAvailable = _featureFlags.videoAds && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.AD_WHEEL);
            wheelButton.gameObject.SetActive(isVideoAdsAvailable);
            if (isVideoAdsAvailable)
            {
                SetupNotificationCountListener<WheelNotificationCountProvider>(wheelButton);
                StartCoroutine(UpdateWheelButtonRoutine());
                wheelButton.AddClickListener(HandleWheelButton);
            }
        }

        private void ReCheckWheelButtonSetup()
        {
            // Setup reruns only while the button is inactive, so a visible wheel button never gets
            // a second listener or routine.
            if (!wheelButton.gameObject.activeSelf)
            {
                SetupWheelButton();
            }
        }

        private void HandleWheelButton()
        {
            _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.None);
        }

        private IEnumerator UpdateWheelButtonRoutine()
        {
            ReusableWaitForSecondsRealtime waitTime = new ReusableWaitForSecondsRealtime(1f);

            while (true)
            {
                // Check tickets
                DateTime now = _dateTimeService.Now(DateTimeType.Utc);
                IAdWheelInventoryReadonly adWheelInventory = _userDataModel.GetInventory().GetAdWheelInventory();
                ICoinWheelInventoryReadonly coinWheelInventory = _userDataModel.GetInventory().GetCoinWheelInventory();
                // Without ad wheel tickets, coin wheel tickets count only when the coin wheel flag
                // is on, because && binds tighter than ||.
                bool hasTickets = adWheelInventory.GetSpinTickets() > 0 || _featureFlags.coinWheel && coinWheelInventory.GetSpinTickets() > 0;
                // The cooldown uses UTC time, while the event lookup below uses server time.
                bool isCooldownRunning = now <= adWheelInventory.NextSpinTime();

                // Check if event applies
                TimedEvent activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server));
                // The double-reward overlay shows while the active Small-track event is of type
                // DoubleAdWheel.
                bool hasDoubleReward = activeEvent != null && activeEvent.Type == TimedEventConstants.Type.DoubleAdWheel;
                wheelDoubleRewardIcon.enabled = hasDoubleReward;
                
                if (_featureFlags.improvedAdWheelButton)
                {
                    // With the improved button flag, the remaining cooldown is shown only when no
                    // tickets are held; for example, a next spin in 12 minutes with no tickets
                    // shows a minute-level label, and any ticket clears the text. Without the flag
                    // the info text is not touched here.
                    if (isCooldownRunning && !hasTickets)
                    {
                        TimeSpan timeLeft = adWheelInventory.NextSpinTime() - now;
                        wheelButton.SetInfoText(timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes));
                    }
                    else
                    {
                        wheelButton.SetInfoText(string.Empty);
                    }
                }
                
                yield return waitTime;
            }
        }

        private void SetupPiggyButton()
        {
            piggyButton.AddClickListener(HandlePiggyButton);
            UpdatePiggyButton();
        }

        private void UpdatePiggyButton()
        {
            var piggyBankProgress = _userDataModel.GetProgress().GetPiggyBankProgress();
            var isActive = piggyBankProgress.HasPiggyBank();
            var currentAmount = piggyBankProgress.GetPiggyBankAmount();
            var maxThreshold = _configService.GetConfig<PiggyBankConfig>().maxRewardThreshold;
            // Full means the stored amount has reached the configured max reward threshold.
            var isFull = currentAmount >= maxThreshold;

            // The button shows while the flag is on and a piggy bank exists; its info panel is
            // switched on directly only when the bank is full.
            if (_featureFlags.piggyBank && isActive != false)
            {
                piggyButton.gameObject.SetActive(true);
                piggyButton.infoPanel.gameObject.SetActive(isFull);
            }
            else
            {
                piggyButton.gameObject.SetActive(false);
            }
        }

        private void HandlePiggyButton()
        {
            StartCoroutine(PiggyButtonClickRoutine());
        }

        private IEnumerator PiggyButtonClickRoutine()
        {
            // The open action is tracked before the dialog command runs, and the routine then
            // waits for the dialog command.
            _commandFactory.Get<TrackPiggyBankActionCommand>().Execute(TrackPiggyBankActionCommand.Action.Open);
            
            yield return _commandFactory.Get<ShowPiggyBankDialogCommand>().ExecuteAsync();
        }

        private void SetupEventButton<TNotificationProvider>(MapUIEventQuickButton quickButton, TimedEventConstants.ParallelTimedEventsTrack track) where TNotificationProvider : BaseEventNotificationCountProvider
        {
            // The button is hidden first, so it stays hidden when no event matches.
            quickButton.gameObject.SetActive(false);

            List<TimedEvent> events = _timedEventsService.GetUpcomingOrActiveEvents();
            foreach (TimedEvent timedEvent in events)
            {
                // Because of the break, only the first event in the service's list order that is
                // on this track and has available content is used.
                if (timedEvent.Track == track && _timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId))
                {
                    TimedEventBasicThemeDescriptionConfig basicThemeDescriptionConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
                    quickButton.gameObject.SetActive(true);
                    quickButton.Setup(timedEvent, basicThemeDescriptionConfig, _dateTimeService, HandleEventButtonPressed);
                    SetupNotificationCountListener<TNotificationProvider>(quickButton);
                    
                    break;
                }
            }
        }

        private void HandleEventButtonPressed(TimedEvent timedEvent)
        {
            _commandFactory.Get<TrackTimedEventCityButtonTapCommand>().Execute(timedEvent);
            _commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(timedEvent);
        }

        void SetupDebugButton()
        {
            // Outside the CI environment the debug button is hidden and gets no listener.
            if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.CI)
            {
                debugButton.gameObject.SetActive(false);
                return;
            }

            debugButton.AddClickListener(HandleDebugButton);
        }

        private void HandleDebugButton()
        {
            _commandFactory.Get<ShowModalDialogCommand<DebugOptionsRoot>>().ExecuteAsync();
        }
        
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when that
        /// symbol is defined.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_UpdatePresentationMode(bool presentationMode)
        {
            bool shouldHideButtons = presentationMode;
            
            Image[] images = debugButton.GetComponentsInChildren<Image>();
            foreach (Image img in images)
            {
                // Clearing the colours hides the debug button while it stays active and keeps its
                // place in the layout.
                img.color = shouldHideButtons ? Color.clear : Color.white;
            }
            
            TextMeshProUGUI[] texts = debugButton.GetComponentsInChildren<TextMeshProUGUI>();
            foreach (TextMeshProUGUI txt in texts)
            {
                txt.color = shouldHideButtons ? Color.clear : Color.white;
            }
        }
    }
}
