/*
 * Runs a full-screen overview screen for a survival timed event, with a stage-specific background,
 * a live countdown, and buttons for playing and buying lives and coins. Configure must run first,
 * because LoadingRoutine reads _timedEvent. LoadingRoutine then loads the general config, any hat
 * icons, the theme config and the background scene for the current stage, one after another. After
 * that, AfterOpenRoutine claims pending rewards, may finish the event, animates the player icon
 * and may show the first tutorial. The loaded configs and _background are kept in fields and
 * reused by the reward dialogs and by SwapBackground.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using fenlevio.city;
using fenlevio.foundation;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;


namespace fenlevio.application
{
    public class TimedEventSurvivalOverviewUIRoot : SoftLoadingModalSceneRoot
    {
        public Button                                     backButton;
        public Button                                     playButton;
        public Camera                                     uiCamera;
        public RectTransform                              backgroundPanelContainer;
        /// <summary>
        /// Passed unchanged to every background's Configure, both the one made at load time and any
        /// swapped in later.
        /// </summary>
        public RewardItemDescriptionConfig                rewardItemDescriptionConfig;


        public BuyCoinsButton                    buyCoinsButton;
        public BuyLivesButton                    buyLivesButton;
        public TextMeshProUGUI                   titleLabel;
        public TextMeshProUGUI                   descriptionLabel;
        public TextMeshProUGUI                   timerLabel;


        /// <summary>
        /// Shown only by FinishEventRoutine, which keeps it up for four realtime seconds and then
        /// dismisses the screen.
        /// </summary>
        public TimedEventSurvivalOverviewCelebrationPanelBehaviour celebrationPanel;


        [Inject]
        protected ICoroutineRunner _coroutineRunner;

        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected ITimedEventsService _timedEventsService;


        private SurvivalTimedEvent                        _timedEvent;
        /// <summary>
        /// Opacity the overlay has in the scene, captured in HandleAwake and used as the fade
        /// target by SuspendAnimationRoutine.
        /// </summary>
        private float                                     _suspendedOverlayImageAlpha;
        /// <summary>
        /// Background behaviour now on screen. LoadingRoutine sets it, SwapBackground replaces it,
        /// and reward claiming and the icon animation use it.
        /// </summary>
        private SurvivalThemeBackground                   _background;
        private TimedEventSurvivalGeneralDescriptionConfig _generalDescriptionConfig;
        private TimedEventSurvivalThemeDescriptionConfig   _themeDescriptionConfig;
        /// <summary>
        /// Controls whether FirstStageTutorialRoutine opens the stage-one tutorial dialog.
        /// </summary>
        private bool                                       _isFirstTimeShown;
        /// <summary>
        /// The fallback and the just-won flag reach only the background configured in
        /// LoadingRoutine. SwapBackground passes a default value and false instead.
        /// </summary>
        private SurvivalTimedEventFallback                 _fallback;
        private bool                                       _didJustWin;
        /// <summary>
        /// Hat icon configs keyed by reward item id with ordinal matching, filled during loading. A
        /// hat id that appears twice is loaded again and overwrites the earlier entry.
        /// </summary>
        private readonly Dictionary<string, HatIconDescriptionConfig> _hatIconDescriptionConfigs = new Dictionary<string, HatIconDescriptionConfig>(StringComparer.Ordinal);


        [Header("Animation")]
        public Image suspendedOverlayImage;

        [Header("Buttons")]
        public CanvasGroup playButtonGroup;


        /// <summary>
        /// The overlay's opacity is stored before it is set to zero, so the overlay starts
        /// invisible and the suspend fade still knows how far to fade back in.
        /// </summary>
        protected override void HandleAwake()
        {
            base.HandleAwake();

            _suspendedOverlayImageAlpha = suspendedOverlayImage.color.a;
            suspendedOverlayImage.color = new Color(suspendedOverlayImage.color.r, suspendedOverlayImage.color.g, suspendedOverlayImage.color.b, 0f);
        }

        /// <summary>
        /// Connects the buttons to their handlers; the background's start button is connected
        /// later, each time a background is configured.
        /// </summary>
        public override void OnPostConstruct()
        {
            backButton.AddClickListener(HandleCloseButton);
            playButton.AddClickListener(HandlePlayButton);
            
            buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButton);
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleCoinsButton);
        }


        /// <summary>
        /// Stores the event state, sets up the resource buttons, title and description, and starts
        /// the countdown loop. Each call starts one more timer coroutine.
        /// </summary>
        public void Configure(SurvivalTimedEvent timedEvent, bool isFirstTimeShown, SurvivalTimedEventFallback fallback, bool didJustWin)
        {
            _timedEvent = timedEvent;
            _isFirstTimeShown = isFirstTimeShown;
            _fallback = fallback;
            _didJustWin = didJustWin;

            buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(), _configService.GetConfig<LivesConfig>(), _timedEventsService, _dateTimeService, true);
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            titleLabel.text = LocalizationHelpers.GetTimedEventOverviewTitle(timedEvent.config.contentId);

            SetDescription();

            buyCoinsButton.gameObject.SetActive(true);
            buyLivesButton.gameObject.SetActive(true);

            // The play controls are hidden when the event is already complete.
            playButtonGroup.gameObject.SetActive(!_timedEvent.IsComplete());
            StartCoroutine(UpdateTimerRoutine());
        }


        /// <summary>
        /// Replaces the current background with the one carried by backgroundRoot. It reads
        /// _background.gameObject, so it needs LoadingRoutine to have set a background first. The
        /// description is refreshed because the current stage decides its text.
        /// </summary>
        public void SwapBackground(TimedEventSurvivalOverviewBackgroundRoot backgroundRoot)
        {
            var current = _background;

            _background = backgroundRoot.background;
            _background.Configure(_timedEvent, _generalDescriptionConfig, rewardItemDescriptionConfig, _hatIconDescriptionConfigs, _commandFactory.Get<CalculateAvailableRewardItemCommand>(), default(SurvivalTimedEventFallback), false);
            // Setting worldPositionStays to false keeps the background's local layout when it
            // moves under the container.
            _background.transform.SetParent(backgroundPanelContainer, false);
            _background.startButtonPressedSignal.AddListener(HandleOverviewBackgroundPlayButton);

            SetDescription();

            buyCoinsButton.gameObject.SetActive(true);
            buyLivesButton.gameObject.SetActive(true);

            playButtonGroup.gameObject.SetActive(!_timedEvent.IsComplete());
            // The old background is deactivated, not destroyed.
            current.gameObject.SetActive(false);
            // The background was already moved under the container, so destroying its loaded root
            // wrapper leaves it in place.
            Destroy(backgroundRoot.gameObject);
        }


        /// <summary>
        /// Completion is checked before the stage, so a finished event always shows the done text.
        /// Stage1 shows the easy text, and every other stage shows the hard text.
        /// </summary>
        private void SetDescription()
        {
            var  stageEnum = _timedEvent.GetCurrentStageEnum();
            var locaKey = string.Empty;
            if (_timedEvent.IsComplete())
            {
                locaKey = LocaKeys.EVENT_survival_popup_description_event_done;
            }
            else if (stageEnum == TimedEventConstants.SurvivalStage.Stage1)
            {
                locaKey = LocaKeys.EVENT_survival_popup_description_easy;
            }
            else
            {
                locaKey = LocaKeys.EVENT_survival_popup_description_hard;
            }

            descriptionLabel.text = L.Format(locaKey);
        }


        /// <summary>
        /// Polls server time every 0.25 realtime seconds until the coroutine stops. Once the event
        /// has expired, each tick disables playButton and rewrites the description. Because
        /// HandleOverviewBackgroundPlayButton checks playButton.interactable, the background's
        /// start button stops working as well.
        /// </summary>
        private IEnumerator UpdateTimerRoutine()
        {
            // The wait object is created once, outside the loop, and yielded on every iteration.
            var waitTime = new ReusableWaitForSecondsRealtime(0.25f);
            while (true)
            {
                var serverTime = _dateTimeService.Now(DateTimeType.Server);
                var timeLeft   = _timedEvent.TimeLeft(serverTime);
                timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

                if (_timedEvent.IsExpired(serverTime))
                {
                    playButton.interactable = false;
                    descriptionLabel.text = L.Format(LocaKeys.EVENT_treasurehunt_done_description2);
                }

                yield return waitTime;
            }
        }

        #region SoftLoadingModalSceneRoot

        public override ModalSceneType ModalSceneType => ModalSceneType.FullScreen;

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
        /// Hides the background container before the loading screen fades out on close.
        /// </summary>
        protected override void BeforeFadeOutLoadingScreenOnClose()
        {
            backgroundPanelContainer.gameObject.SetActive(false);
        }
        
        #endregion

        /// <summary>
        /// Each load is awaited before the next one starts. The background scene is chosen by
        /// content id and by the stage current at load time.
        /// </summary>
        private IEnumerator LoadingRoutine()
        {
            var loadGeneralDescriptionConfigOperation = _contentService.GetTimedEventContentLoader().LoadSurvivalGeneralDescriptionConfig();
            yield return loadGeneralDescriptionConfigOperation.Await();
            _generalDescriptionConfig = loadGeneralDescriptionConfigOperation.GetResult();


            // Hat icons are loaded one at a time, only for reward entries flagged as hats, and
            // only when the event has any hat reward at all.
            if (_timedEvent.HasHatReward())
            {
                foreach (var rewards in _timedEvent.config.survivalConfig.allRewards)
                {
                    for (var index = 0; index < rewards.rewards.Count; index++)
                    {
                        var rewardConfig = rewards.rewards[index];
                        if (rewardConfig.IsHat)
                        {
                            var loadHatIconDescriptionConfigOperation = _contentService.GetCharacterCustomizationContentLoader().LoadHatIconSprite(rewardConfig.itemId);
                            yield return loadHatIconDescriptionConfigOperation.Await();

                            _hatIconDescriptionConfigs[rewardConfig.itemId] = loadHatIconDescriptionConfigOperation.GetResult();
                        }
                    }
                }
            }


            var loadThemeDescriptionConfigOperation = _contentService.GetTimedEventContentLoader().LoadSurvivalThemeDescriptionConfig(_timedEvent.config.contentId);
            yield return loadThemeDescriptionConfigOperation.Await();
            _themeDescriptionConfig = loadThemeDescriptionConfigOperation.GetResult();


            var currentStage = _timedEvent.GetCurrentStageEnum();

            var loadBackgroundOperation = _contentService.GetTimedEventContentLoader().LoadSurvivalOverviewBackgroundScene(_timedEvent.config.contentId, currentStage);
            yield return loadBackgroundOperation.Await();
            var backgroundRoot = loadBackgroundOperation.GetResult();

            // Same wiring as in SwapBackground, except that this first background also gets the
            // fallback and the just-won flag.
            _background = backgroundRoot.background;
            _background.Configure(_timedEvent, _generalDescriptionConfig, rewardItemDescriptionConfig, _hatIconDescriptionConfigs, _commandFactory.Get<CalculateAvailableRewardItemCommand>(), _fallback, _didJustWin);
            _background.transform.SetParent(backgroundPanelContainer, false);
            _background.startButtonPressedSignal.AddListener(HandleOverviewBackgroundPlayButton);
            // The background has already been moved out of its root, so only the wrapper is
            // destroyed.
            Destroy(backgroundRoot.gameObject);

            // The after-open sequence runs as its own coroutine, so the loading routine finishes
            // without waiting for rewards or tutorials.
            StartAfterOpenRoutine();
        }

        /// <summary>
        /// Every step is placed at time zero. The overlay appears and canvas input is disabled at
        /// once, and the overlay fades to its stored opacity over 0.2 seconds. The routine yields
        /// until the sequence completes.
        /// </summary>
        private IEnumerator SuspendAnimationRoutine()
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
                                     .Insert(0, suspendedOverlayImage.DOFade(_suspendedOverlayImageAlpha, .2f))
                                     .WaitForCompletion();
        }

        /// <summary>
        /// The callback is appended after the 0.2-second fade, so input stays blocked and the
        /// overlay stays active until it is fully transparent.
        /// </summary>
        private IEnumerator ResumeAnimationRoutine()
        {
            yield return TweenFactory.UISequence()
                                     .SetRecyclable()
                                     .SetAutoKill()
                                     .Insert(0, suspendedOverlayImage.DOFade(0f, .2f))
                                     .AppendCallback(() =>
                                     {
                                         suspendedOverlayImage.gameObject.SetActive(false);
                                         canvasGroup.interactable = true;
                                         canvasGroup.blocksRaycasts = true;
                                     })
                                     .WaitForCompletion();
        }

        private void StartAfterOpenRoutine()
        {
            StartCoroutine(AfterOpenRoutine());
        }

        /// <summary>
        /// The order matters. Rewards are claimed first, so that FinishEventRoutine sees no
        /// uncollected reward and the stage is up to date before the icon moves and the tutorial
        /// shows.
        /// </summary>
        private IEnumerator AfterOpenRoutine()
        {
            yield return StartCoroutine(ClaimRewardsRoutine());
            yield return StartCoroutine(FinishEventRoutine());
            yield return StartCoroutine(AnimatePlayerIconToFinalLocationRoutine());
            yield return StartCoroutine(FirstStageTutorialRoutine());
        }


        private IEnumerator FirstStageTutorialRoutine()
        {
            // Input is locked for one frame whether or not the tutorial is shown.
            _blockInputEngine.LockInputOneFrame();

            if (_isFirstTimeShown)
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<TimedEventSurvivalTutorialDialogRoot>>().ExecuteAsync(
                    root => root.Configure(_themeDescriptionConfig, TimedEventConstants.SurvivalStage.Stage1));
            }
        }

        /// <summary>
        /// Shown only after a stage transition inside ClaimRewardsRoutine.
        /// </summary>
        private IEnumerator SecondStageTutorialRoutine()
        {
            yield return _commandFactory.Get<ShowModalDialogCommand<TimedEventSurvivalTutorialDialogRoot>>().ExecuteAsync(
                root => root.Configure(_themeDescriptionConfig, TimedEventConstants.SurvivalStage.Stage2));
        }

        private void HandleCloseButton()
        {
            Dismiss();
        }


        /// <summary>
        /// The background's start button goes through the play button's interactable state, so it
        /// is disabled once the timer has disabled that button.
        /// </summary>
        private void HandleOverviewBackgroundPlayButton()
        {
            if (playButton.interactable)
            {
                HandlePlayButton();
            }
        }


        private void HandlePlayButton()
        {
            // The level start is launched without waiting for it to finish.
            _commandFactory.Get<StartTimedEventLevelCommand>().ExecuteAsync(_timedEvent);
        }


        private void HandleBuyLivesButton()
        {
            // Opens the lives shop with "resource_bar" as the tracking source.
            _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(false, "resource_bar", default(TierPath));
        }
        
        private void HandleCoinsButton()
        {
            // The coins shop is opened with tracking data that names "shop" and "resource_bar".
            var hardCurrencyTracking = new HardCurrencyFlowTrackingData("shop", "resource_bar", false, default(TierPath));
            var paymentTracking = new PaymentFlowTrackingData(hardCurrencyTracking, false);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentTracking, true);
        }

        /// <summary>
        /// Returns true after dismissing, so the back press counts as handled.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }


        /// <summary>
        /// Claims rewards one at a time until GetFirstUncollectedReward returns null. The loop
        /// therefore relies on each claim marking its reward as collected. For each reward it shows
        /// the rewards dialog and the hat customization step. If the stage has changed since the
        /// routine began, it also runs the stage transition and the stage-two tutorial.
        /// </summary>
        private IEnumerator ClaimRewardsRoutine()
        {
            // Captured once, so every reward in this pass uses the text for the stage the routine
            // began in, and every stage change is measured against it.
            var startStageEnum        = _timedEvent.GetCurrentStageEnum();
            var mayHaveUncollectedReward = true;
            while (mayHaveUncollectedReward)
            {
                var uncollectedReward = _timedEvent.GetFirstUncollectedReward();
                if (uncollectedReward != null)
                {
                    // Only the items the command reports as available are claimed and shown.
                    var availableRewards = _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(uncollectedReward.rewards);
                    _commandFactory.Get<ClaimTimedEventRewardsCommand>().Execute(_timedEvent, uncollectedReward.id, availableRewards);


                    string infoText;
                    if (startStageEnum == TimedEventConstants.SurvivalStage.Stage2)
                    {
                        infoText = L.Format(LocaKeys.EVENT_survival_reward_description_hard);
                    }
                    else
                    {
                        // Read after the claim, so the count includes the progress this reward was
                        // given for.
                        var numberOfLevelsBeaten = _timedEvent.progress.GetSurvivalProgress().GetNumberOfLevelsBeaten();
                        infoText = L.Format(LocaKeys.EVENT_survival_reward_description_easy, numberOfLevelsBeaten);
                    }

                    var titleText = L.Format(LocaKeys.EVENT_survival_reward_header);
                    var config = new RewardsPanel.Config()
                    {
                        titleText        = L.Format(LocaKeys.EVENT_survival_reward_youwon),
                        descriptionText  = infoText,
                        closedBoxSprite  = _generalDescriptionConfig.rewardsDialogClosedSprite,
                        openedBoxSprite  = _generalDescriptionConfig.rewardsDialogOpenedSprite,
                        hasOpenBoxPhase  = true
                    };


                    // The second callback passed with the dialog hides the background's cage.
                    yield return _commandFactory
                                .Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                                .ExecuteAsync(root => root.Configure(availableRewards, titleText, config, _hatIconDescriptionConfigs),
                                              root => _background.HideCage());


                    // Receives the item ids of the claimed hats. The list is empty when the reward
                    // held no hats.
                    yield return _commandFactory.Get<ShowCharacterCustomizationAfterHatsUnlockCommand>().ExecuteAsync(availableRewards.FindAll(r => r.IsHat)
                                                                                                                                      .ConvertAll(r => r.itemId));


                    var currentStageEnum = _timedEvent.GetCurrentStageEnum();
                    if (currentStageEnum != startStageEnum)
                    {
                        yield return _commandFactory.Get<TransitionSurvivalStagesCommand>().ExecuteAsync(_timedEvent, this);
                        yield return StartCoroutine(SecondStageTutorialRoutine());
                    }
                }
                else
                {
                    mayHaveUncollectedReward = false;
                }
            }

            // Hides the play controls if the claims in this pass completed the event.
            if (_timedEvent.IsComplete())
            {
                playButtonGroup.gameObject.SetActive(!_timedEvent.IsComplete());
            }
        }

        /// <summary>
        /// Input stays locked, under a named token, for as long as the background's icon animation
        /// runs.
        /// </summary>
        private IEnumerator AnimatePlayerIconToFinalLocationRoutine()
        {
            var blockInputToken = _blockInputEngine.LockInput("Animating player icon");
            yield return _background.AnimatePlayerIconLocation();
            _blockInputEngine.UnlockInput(blockInputToken);
        }

        /// <summary>
        /// Runs only for a completed event with nothing left to collect and not already marked as
        /// expired; otherwise it returns at once. The wait uses realtime, so the four seconds do
        /// not depend on the time scale. The screen then closes itself.
        /// </summary>
        private IEnumerator FinishEventRoutine()
        {
            if (_timedEvent.IsComplete() && _timedEvent.GetFirstUncollectedReward() == null && !_timedEvent.progress.IsMarkedAsExpired())
            {
                _commandFactory.Get<CompleteSurvivalTimedEventCommand>().Execute(_timedEvent);

                var lockToken = _blockInputEngine.LockInput("Celebration");
                celebrationPanel.Show(_generalDescriptionConfig);
                yield return new WaitForSecondsRealtime(4f);
                _blockInputEngine.UnlockInput(lockToken);

                Dismiss();
            }
        }
    }
}
