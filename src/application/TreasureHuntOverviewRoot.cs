/*
 * Drives the full-screen overview of a treasure hunt timed event. Configure must run first: it
 * stores the event, marks it started and fills the labels, and it starts a timer loop that updates
 * every quarter second in real time. The loading routine reads that event to load hat icons, the
 * background and the theme, then shows either the play button or the celebration button. While the
 * event still has rewards to collect, it runs a claim loop that shows one rewards dialog per
 * uncollected reward and then plays the celebration animation once the event is complete. Suspend
 * and resume fade a dimming overlay and switch input on the root canvas group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.application
{
    /// <summary>
    /// The overrides below hand the base class the Coroutine handles for loading, suspending and
    /// resuming, and the modal type reported to it.
    /// </summary>
    public class TreasureHuntOverviewRoot : SoftLoadingModalSceneRoot
    {
        public Button backButton;
        public Button playButton;
        public Button celebrationButton;

        public Camera uiCamera;
        public RectTransform backgroundPanelContainer;
        public RewardItemDescriptionConfig rewardItemDescriptionConfig;
        public BuyCoinsButton buyCoinsButton;
        public BuyLivesButton buyLivesButton;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI timerLabel;
        public RectTransform celebrationContainer;
        public ParticleSystem playButtonGlowParticleSystem;
        public Image suspendedOverlayImage;

        /// <summary>
        /// These celebration fields are animated only by CelebrationRoutine; Configure sets the
        /// sprites of the two side overlays from the event theme when that content is available.
        /// </summary>
        [Header("Celebration")]
        public Image celebrationRays;
        public Image celebrationBanner;
        public Image celebrationLeftOverlay;
        public Image celebrationRightOverlay;

        public TextMeshProUGUI celebrationLabel;
        public CanvasGroup playButtonGroup;
        public CanvasGroup backButtonGroup;
        public CanvasGroup celebrationButtonGroup;

        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected ContentService _contentService;
        [Inject] protected ITimedEventsService _timedEventsService;

        /// <summary>
        /// Holds the hat icon configs, keyed by reward item id with ordinal comparison.
        /// LoadingRoutine fills it, and it is then passed to the background and to every rewards
        /// dialog. A hat that appears in several reward stages is loaded again each time and
        /// overwrites the same key.
        /// </summary>
        private readonly Dictionary<string, HatIconDescriptionConfig> _hatIconDescriptionConfigs =
            new Dictionary<string, HatIconDescriptionConfig>(StringComparer.Ordinal);

        TreasureHuntTimedEvent _timedEvent;

        /// <summary>
        /// Stores the overlay alpha set in the scene. HandleAwake saves it and then sets the
        /// overlay to zero alpha, so suspend fades up to this value and resume fades back to zero.
        /// </summary>
        float _suspendedOverlayImageAlpha;

        /// <summary>
        /// True only when the event is complete and no reward is left to collect. It picks the play
        /// button or the celebration button, and it decides whether the claim loop runs.
        /// </summary>
        bool _isEventCompletelyDone = false;

        TreasureHuntThemeBackground _overviewBackground;
        TimedEventTreasureHuntThemeDescriptionConfig _themeDescriptionConfig;

        protected override void HandleAwake()
        {
            base.HandleAwake();

            // The alpha has to be read before it is zeroed on the next line. Otherwise the suspend
            // fade would target 0 and the overlay would never show.
            _suspendedOverlayImageAlpha = suspendedOverlayImage.color.a;

            suspendedOverlayImage.color = new Color(suspendedOverlayImage.color.r, suspendedOverlayImage.color.g,
                suspendedOverlayImage.color.b, 0);
        }

        public override void OnPostConstruct()
        {
            // The listeners are added once per construction, whereas Configure sets up state for a
            // given event.
            backButton.AddClickListener(HandleCloseButton);
            playButton.AddClickListener(HandlePlayButton);
            celebrationButton.AddClickListener(HandleCelebrationButton);

            buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButton);
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleCoinsButton);
        }

        public void Configure(TreasureHuntTimedEvent timedEvent)
        {
            _timedEvent = timedEvent;

            buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(),
                _configService.GetConfig<LivesConfig>(), _timedEventsService, _dateTimeService, true);
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());

            // The event is marked as started in user progress every time the overview is
            // configured, before any content has loaded.
            _userDataModel.ModifyProgress(new MarkTimedEventAsStartedTransaction(timedEvent));

            titleLabel.text = LocalizationHelpers.GetTimedEventOverviewTitle(timedEvent.config.contentId);

            // The description depends only on whether the event is complete. The timer loop later
            // replaces it once the event has expired.
            descriptionLabel.text = L.Format(!_timedEvent.IsComplete()
                ? LocaKeys.EVENT_treasurehunt_popup_description
                : LocaKeys.EVENT_treasurehunt_popup_description_event_done);

            celebrationContainer.gameObject.SetActive(false);

            // Example: the event is complete but one reward is still uncollected. This gives
            // false, so after loading the play group is shown, ClaimRewards collects that reward,
            // and the celebration follows.
            _isEventCompletelyDone = _timedEvent.IsComplete() && _timedEvent.GetFirstUncollectedReward() == null;
            // Both button groups stay hidden until LoadingRoutine turns exactly one of them on.
            celebrationButtonGroup.gameObject.SetActive(false);
            playButtonGroup.gameObject.SetActive(false);

            // When the theme content is missing, a warning is logged and the overlays keep the
            // sprites they already had.
            if (_timedEventsContentModel.IsContentAvailable(_timedEvent.Type, _timedEvent.config.contentId))
            {
                var basicThemeDescriptionConfig =
                    _timedEventsContentModel.GetBasicThemeDescriptionConfig(_timedEvent.Type,
                        _timedEvent.config.contentId);
                celebrationLeftOverlay.sprite = basicThemeDescriptionConfig.previewImageOverlay;
                celebrationRightOverlay.sprite = basicThemeDescriptionConfig.previewImageOverlay;
            }
            else
            {
                SBDebug.LogWarning("Timed event content is not available", _timedEvent.config.contentId);
            }

            // The loop never ends by itself. It runs until Unity stops coroutines on this object,
            // for example on deactivation or destruction, and each Configure call starts another
            // one.
            StartCoroutine(UpdateTimerRoutine());
        }

        IEnumerator UpdateTimerRoutine()
        {
            // A real-time wait keeps the timer running when Time.timeScale is 0. A single wait
            // object is created once and yielded on every pass.
            var waitTime = new ReusableWaitForSecondsRealtime(0.25f);

            while (true)
            {
                // Server time is used for both the remaining time and the expiry check, so the
                // label and the expired state agree.
                var serverTime = _dateTimeService.Now(DateTimeType.Server);

                var timeLeft = _timedEvent.TimeLeft(serverTime);

                timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                // Once the event has expired, this branch runs again every 0.25 s. Because
                // playButton.interactable becomes false, HandleOverviewBackgroundPlayButton also
                // stops starting levels from the background.
                if (_timedEvent.IsExpired(serverTime))
                {
                    playButton.interactable = false;
                    playButtonGlowParticleSystem.Stop(true);
                    descriptionLabel.text =
                        L.Format(LocaKeys.EVENT_treasurehunt_4thjuly_done_description2);
                }

                yield return waitTime;
            }
        }

        public override ModalSceneType ModalSceneType
        {
            get { return ModalSceneType.FullScreen; }
        }

        protected override Coroutine StartLoadingRoutine()
        {
            return StartCoroutine(LoadingRoutine());
        }

        protected override Coroutine StartSuspendAnimationRoutine()
        {
            return StartCoroutine(SuspendAnimationRoutine());
        }

        protected override Coroutine StartResumeAnimationRoutine()
        {
            return StartCoroutine(ResumeAnimationRoutine());
        }

        /// <summary>
        /// The background is hidden before the loading screen fades out on close, so it is not
        /// visible during that fade.
        /// </summary>
        protected override void BeforeFadeOutLoadingScreenOnClose()
        {
            backgroundPanelContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// At time 0 the overlay is shown and the root canvas group stops taking input. The overlay
        /// then fades to its saved alpha over 0.2 s, and the coroutine finishes when the sequence
        /// completes.
        /// </summary>
        IEnumerator SuspendAnimationRoutine()
        {
            yield return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .InsertCallback(0, () => { suspendedOverlayImage.gameObject.SetActive(true); })
                .InsertCallback(0, () =>
                {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                })
                .Insert(0, suspendedOverlayImage.DOFade(_suspendedOverlayImageAlpha, 0.2f))
                .WaitForCompletion();
        }

        /// <summary>
        /// This reverses the suspend. Because the callback is appended after the 0.2 s fade, input
        /// comes back and the overlay is hidden only once the fade has ended.
        /// </summary>
        IEnumerator ResumeAnimationRoutine()
        {
            yield return TweenFactory.UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, suspendedOverlayImage.DOFade(0, 0.2f))
                .AppendCallback(() =>
                {
                    suspendedOverlayImage.gameObject.SetActive(false);
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                })
                .WaitForCompletion();
        }

        IEnumerator LoadingRoutine()
        {
            // Fetch all the reward hats to allow display info about them on the reward dialog.
            if (_timedEvent.HasHatReward())
            {
                // Each hat load is awaited in turn, so the loading time grows with the number of
                // hat rewards across all stages.
                foreach (var rewardStage in _timedEvent.config.treasureHuntConfig.allRewards)
                {
                    for (int j = 0; j < rewardStage.rewards.Count; j++)
                    {
                        RewardItemConfig rewardConfig = rewardStage.rewards[j];

                        if (rewardConfig.IsHat)
                        {
                            var loadHatIconDescriptionConfigOperation =
                                _contentService.GetCharacterCustomizationContentLoader().LoadHatIconSprite(rewardConfig.itemId);

                            yield return loadHatIconDescriptionConfigOperation.Await();

                            // Writes by index, so a repeated item id replaces the earlier entry
                            // instead of throwing.
                            _hatIconDescriptionConfigs[rewardConfig.itemId] = loadHatIconDescriptionConfigOperation.GetResult();
                        }
                    }
                }
            }

            var loadBackgroundCommand = _commandFactory.Get<LoadTreasureHuntOverviewBackgroundCommand>();

            // The background command gets the panel container as the parent to build into, and its
            // result is read from the command after the await.
            yield return loadBackgroundCommand.ExecuteAsync(_timedEvent, backgroundPanelContainer);

            _overviewBackground = loadBackgroundCommand.TimedEventOverviewBackground;
            // This must follow the hat loop, because the background receives the filled dictionary
            // of hat icon configs.
            _overviewBackground.ConfigureWithTimedEvent(_timedEvent,
                _commandFactory.Get<CalculateAvailableRewardItemCommand>(), rewardItemDescriptionConfig,
                _hatIconDescriptionConfigs);

            // The background's own start button goes through the interactable guard in
            // HandleOverviewBackgroundPlayButton.
            _overviewBackground.startButtonPressedSignal.AddListener(HandleOverviewBackgroundPlayButton);

            // Load event theme.
            var loadThemeOperation =
                _contentService.GetTimedEventContentLoader().LoadTreasureHuntThemeDescriptionConfig(_timedEvent.config
                    .contentId);
            yield return loadThemeOperation.Await();
            // The theme config has to be ready before ClaimRewards, because
            // AdjustRewardScreenConfigForReward reads its box sprites.
            _themeDescriptionConfig = loadThemeOperation.GetResult();

            // Yield 1 frame to make sure the theme is set up.
            yield return null;

            // The fireworks start whenever the event is complete, even when rewards are still
            // waiting to be claimed.
            if (_timedEvent.IsComplete())
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(new PlaySoundCommand.Data().ConfigureAsSFX(
                    Sounds.TimedEvents.BACKGROUND_FIREWORKS));
                _overviewBackground.ShowEventCompleteCelebration();
            }

            // The shop buttons are turned on here, after loading, instead of in Configure.
            buyCoinsButton.gameObject.SetActive(true);
            buyLivesButton.gameObject.SetActive(true);

            playButtonGroup.gameObject.SetActive(!_isEventCompletelyDone);
            celebrationButtonGroup.gameObject.SetActive(_isEventCompletelyDone);

            // The claim loop is started through the injected runner, not on this component, and
            // LoadingRoutine returns without waiting for it.
            if (!_isEventCompletelyDone)
            {
                ClaimRewards();
            }
        }

        void HandleCloseButton()
        {
            Dismiss();
        }

        /// <summary>
        /// The check relies on the timer loop having cleared playButton.interactable after expiry.
        /// </summary>
        void HandleOverviewBackgroundPlayButton()
        {
            // do not start level if event is already completed
            if (playButton.interactable)
            {
                HandlePlayButton();
            }
        }

        void HandlePlayButton()
        {
            _commandFactory.Get<StartTimedEventLevelCommand>().ExecuteAsync(_timedEvent);
        }

        void HandleCelebrationButton()
        {
            StartCoroutine(PlayCelebrationRoutine());
        }
        
        /// <summary>
        /// The celebration button is disabled for 1.5 real-time seconds, so repeated taps cannot
        /// stack firework boosts within that window.
        /// </summary>
        IEnumerator PlayCelebrationRoutine()
        {
            celebrationButton.interactable = false;
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.TimedEvents.CELEBRATION_FIREWORKS);
            _overviewBackground.BoostEventCompleteCelebration();

            // wait for firework explosions
            yield return new WaitForSecondsRealtime(1.5f);
            
            celebrationButton.interactable = true;
        }

        void HandleBuyLivesButton()
        {
            _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(false, "resource_bar");
        }

        void HandleCoinsButton()
        {
            // Both the lives and coins shop calls send "resource_bar" as their source.
            HardCurrencyFlowTrackingData trackingData =
                new HardCurrencyFlowTrackingData("shop", "resource_bar");
            PaymentFlowTrackingData paymentFlowTrackingData = new PaymentFlowTrackingData(trackingData);

            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentFlowTrackingData, true);
        }

        /// <summary>
        /// The hardware back key dismisses the overview through the same path as the back button.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }

        /// <summary>
        /// The background is null if the overview is dismissed before LoadingRoutine assigned it,
        /// hence the check.
        /// </summary>
        protected override void OnDismiss()
        {
            if (_overviewBackground != null)
            {
                _overviewBackground.PrepareForDismiss();
            }
        }

        void ClaimRewards()
        {
            _coroutineRunner.StartRoutine(ClaimRewardsRoutine());
        }

        IEnumerator ClaimRewardsRoutine()
        {
            // The loop ends only when GetFirstUncollectedReward returns null. Each pass therefore
            // depends on the claim command removing that reward from the uncollected ones. Rewards
            // are handled one at a time, and the next is fetched only after both dialogs for the
            // current one have closed.
            bool mayHasUncollectedReward = true;
            while (mayHasUncollectedReward)
            {
                var uncollectedReward = _timedEvent.GetFirstUncollectedReward();
                if (uncollectedReward != null)
                {
                    // The available items are calculated once and the same list is used for the
                    // claim, the rewards dialog and the hat unlock step.
                    var availableRewards =
                        _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(uncollectedReward.rewards);
                    _commandFactory.Get<ClaimTimedEventRewardsCommand>().Execute(_timedEvent, uncollectedReward.id,
                        availableRewards);

                    string infoText;
                    // The description uses the final-reward text once the event is complete.
                    // Otherwise it is formatted with the number of levels beaten so far.
                    if (_timedEvent.IsComplete())
                    {
                        infoText = L.Format(LocaKeys.EVENT_treasurehunt_reward_description_last);
                    }
                    else
                    {
                        var numLevelsBeaten = _timedEvent.progress.GetTreasureHuntProgress().GetNumLevelsBeaten();
                        infoText = L.Format(LocaKeys.EVENT_treasurehunt_reward_description, numLevelsBeaten);
                    }

                    string titleText = L.Format(LocaKeys.EVENT_treasurehunt_reward_header);

                    // The dialog receives two titles: the header text as its own argument and the
                    // "won" text inside the panel config.
                    var config = new RewardsPanel.Config
                    {
                        titleText = L.Format(LocaKeys.EVENT_treasurehunt_reward_won),
                        descriptionText = infoText
                    };

                    // Box sprites depend on the reward stage.
                    AdjustRewardScreenConfigForReward(ref config, uncollectedReward.id);

                    // The claim loop waits for the rewards dialog to close before going on.
                    yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(
                        root => root.Configure(availableRewards, titleText, config,
                            _hatIconDescriptionConfigs), null);

                    // Show and play with the newly unlocked hat .
                    yield return
                        _commandFactory.Get<ShowCharacterCustomizationAfterHatsUnlockCommand>()
                            .ExecuteAsync(availableRewards.FindAll(r => r.IsHat).ConvertAll(r => r.itemId));
                }
                else
                {
                    mayHasUncollectedReward = false;
                }
            }

            // Example: a complete event with two uncollected rewards shows two dialogs in a row,
            // then the celebration. If the event is not complete, the loop ends with no
            // celebration.
            if (_timedEvent.IsComplete())
            {
                yield return StartCoroutine(CelebrationRoutine());
            }
        }

        /// <summary>
        /// The box sprites are chosen by the stage number returned for the reward id. Stage 1 uses
        /// the level 2 boxes and stage 2 the level 3 boxes. Any other value, including 0 or an
        /// unknown id, falls back to the level 1 boxes.
        /// </summary>
        private void AdjustRewardScreenConfigForReward(ref RewardsPanel.Config config, string rewardId)
        {
            config.hasOpenBoxPhase = true;

            switch (_timedEvent.config.treasureHuntConfig.GetRewardStage(rewardId))
            {
                case 1:
                    config.closedBoxSprite = _themeDescriptionConfig.rewardBoxLevel2Closed;
                    config.openedBoxSprite = _themeDescriptionConfig.rewardBoxLevel2Opened;
                    break;
                case 2:
                    config.closedBoxSprite = _themeDescriptionConfig.rewardBoxLevel3Closed;
                    config.openedBoxSprite = _themeDescriptionConfig.rewardBoxLevel3Opened;
                    break;
                default:
                    config.closedBoxSprite = _themeDescriptionConfig.rewardBoxLevel1Closed;
                    config.openedBoxSprite = _themeDescriptionConfig.rewardBoxLevel1Opened;
                    break;
            }
        }

        private IEnumerator CelebrationRoutine()
        {
            // Input stays locked for the whole sequence, about 3.2 s, and is unlocked with the
            // same token once the sequence completes.
            var token = _blockInputEngine.LockInput("Timed event overview celebration");

            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.TimedEvents.CELEBRATION_MUSIC);

            celebrationContainer.gameObject.SetActive(true);

            var animation = TweenFactory.UISequence();
            // From(true) with a relative offset starts the banner 300 units above its resting
            // place and eases it back down. The other From tweens work the same way, starting at
            // the given value and ending at the current one.
            animation.Insert(0, celebrationBanner.transform.DOLocalMoveY(300, .3f).From(true).SetEase(Ease.OutBack));
            animation.Insert(0, celebrationBanner.DOFade(0f, .2f).From());
            animation.Insert(.2f, celebrationLabel.transform.DOScale(0, .2f).From().SetEase(Ease.OutBack));
            animation.Insert(.2f, celebrationRays.transform.DOScale(0, .1f).From());
            animation.Insert(.2f, celebrationLeftOverlay.transform.DOLocalMove(new Vector2(-100, 100), .1f).From(true));
            animation.Insert(.2f, celebrationLeftOverlay.DOFade(0f, .1f).From());
            animation.Insert(.2f, celebrationRightOverlay.transform.DOLocalMove(new Vector2(100, 100), .1f).From(true));
            animation.Insert(.2f, celebrationRightOverlay.DOFade(0f, .1f).From());
            // During the first 0.2 s the play and back groups fade out. The play group moves down
            // and the back group and shop buttons move 500 units off-screen.
            animation.Insert(0f, playButtonGroup.DOFade(0f, .2f));
            animation.Insert(0f, playButtonGroup.transform.DOLocalMoveY(-500f, .2f).SetRelative());
            animation.Insert(0f, backButtonGroup.DOFade(0f, .2f));
            animation.Insert(0f, backButtonGroup.transform.DOLocalMoveX(500f, .2f).SetRelative());
            animation.Insert(0f, buyLivesButton.transform.DOLocalMoveY(500f, .2f).SetRelative());
            animation.Insert(0f, buyCoinsButton.transform.DOLocalMoveY(500f, .2f).SetRelative());

            // The celebration button group is made active only at 3 s, together with its fade-in
            // and slide-up from 500 below.
            animation.InsertCallback(3f, () =>
            {
                celebrationButtonGroup.gameObject.SetActive(true);
            });

            animation.Insert(3f, celebrationButtonGroup.DOFade(0f, .2f).From());
            animation.Insert(3f, celebrationButtonGroup.transform.DOLocalMoveY(-500f, .2f).From(true));

            // At 3 s the celebration elements animate away, and the back group and shop buttons
            // move by the opposite 500 units, which returns them to where they started. The play
            // group is not brought back, so the celebration button takes its place.
            animation.Insert(3f, celebrationBanner.transform.DOLocalMoveY(300, .2f).SetRelative());
            animation.Insert(3f, celebrationBanner.DOFade(0f, .2f).From());
            animation.Insert(3f, celebrationLabel.transform.DOScale(0, .2f));
            animation.Insert(3f, celebrationRays.transform.DOScale(0, .1f));
            animation.Insert(3f, celebrationLeftOverlay.transform.DOLocalMove(new Vector2(-100, 100), .1f).SetRelative());
            animation.Insert(3f, celebrationLeftOverlay.DOFade(0f, .1f));
            animation.Insert(3f, celebrationRightOverlay.transform.DOLocalMove(new Vector2(100, 100), .1f).SetRelative());
            animation.Insert(3f, celebrationRightOverlay.DOFade(0f, .1f));
            animation.Insert(3f, backButtonGroup.DOFade(1f, .2f));
            animation.Insert(3f, backButtonGroup.transform.DOLocalMoveX(-500f, .2f).SetRelative());
            animation.Insert(3f, buyLivesButton.transform.DOLocalMoveY(-500f, .2f).SetRelative());
            animation.Insert(3f, buyCoinsButton.transform.DOLocalMoveY(-500f, .2f).SetRelative());

            // The coroutine resumes only after every tween in the sequence has finished.
            yield return animation.WaitForCompletion();

            _blockInputEngine.UnlockInput(token);
        }
    }
}
