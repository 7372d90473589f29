/*
 * Results modal shown after a level. Configure fills the title, tier, rewards and Facebook panels
 * from the result parameters, then picks one of two claim layouts. When the ad wheel feature flag
 * is on, the user has reached the configured unlock level and there is any reward, a coroutine
 * polls video ad availability every 0.3 seconds. Each poll enables the double-claim button, shows
 * a spinner while ads load, or shrinks to the simple claim layout; without the wheel the simple
 * layout is applied immediately. _isShrinked is the shared switch that stops polling, makes
 * shrinking one-way and decides whether a plain claim is tracked as ignoring the wheel.
 */
namespace fenlevio.gameplay {
    using System.Collections.Generic;
    using System.Collections;
    using application;
    using city;
    using DG.Tweening;
    using foundation;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Assertions;
    using UnityEngine.UI;

    public class GameplayResultsRoot : AnimatedModalSceneRoot {
        public GameplayResultsTitlePanel titlePanel;
        public GameplayResultsTierPanel tierPanel;
        public GameplayResultsRewardsPanel rewardsPanel;
        public GameplayResultsRewardsPanel rewardsPanelOnlyResources;
        public GameplayResultsRewardsPanel rewardsPanelOnlyBuildersCoinsAndDailyItem;
        public Transform rewardsPanelNoRewards;

        public Button defaultClaimButton;
        public Button smallClaimButton;
        public Button doubleClaimButton;
        public FacebookPanel facebookPanel;
        public RectTransform newHighscorePanel;
        public TextMeshProUGUI scoreLabel;
        public UISpinner videoAdsUiSpinner;
        public CanvasGroup defaultClaimContainer;
        public CanvasGroup doubleClaimContainer;

        [Header("Animation")]
        public CanvasGroup bannerCanvasGroup;
        public CanvasGroup rewardsCanvasGroup;
        public CanvasGroup buttonCanvasGroup;
        public CanvasGroup highscoreCanvasGroup;

        [Inject] protected IFacebookService _facebookService;
        [Inject] protected FacebookModel _facebookModel;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected ConfigService _configService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IVideoAdsService _videoAdsService;
        [Inject] protected IReachabilityService _reachabilityService;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Final score, kept so the open sequence can count the label up from 0 to it.
        /// </summary>
        private int _score;
        /// <summary>
        /// Chosen by ShowRewards among the three reward layouts; stays null when nothing was
        /// earned, which shows the no-rewards panel and skips the reward panel animation.
        /// </summary>
        private GameplayResultsRewardsPanel _activeRewardsPanel;
        /// <summary>
        /// Set once by ShrinkToSimpleClaimLayout and never cleared; ends UpdateStateRoutine.
        /// </summary>
        private bool _isShrinked;
        private GameplayResultsParameters _gameplayResultsParameters;

        /// <summary>
        /// Seconds between ad status polls, also reused as fade duration and as the time base for
        /// reward and button animation offsets.
        /// </summary>
        private const float UPDATE_UI_INTERVAL = 0.3f;

        public void Configure(
            GameplayResultsParameters data,
            TimedRewardsGameplaySnapshotModel timedRewardsGameplaySnapshotModel
        ) {
            _gameplayResultsParameters = data;
            titlePanel.ConfigureTitleToLevel(data);
            tierPanel.Configure(data);
            ShowRewards(data, timedRewardsGameplaySnapshotModel);

            var uiData = new FacebookUIDataProvider(
                _facebookService,
                _facebookModel,
                _userDataModel,
                new FacebookUIScoreData {
                    nodePath = data.startParameters.tierPath.nodePath,
                    score = data.score
                }
            );

            facebookPanel.Configure(uiData);

            bool isFacebookConnectBonusAvailable = _commandFactory.
                Get<IsFacebookConnectBonusAvailableCommand>().
                Execute(false);

            int facebookConnectBonusAmount = _configService.
                GetConfig<GeneralConfig>().
                facebookConnectionBonusConfig.rewardAmount;

            facebookPanel.SetFacebookConnectionBonusState(
                facebookConnectBonusAmount,
                isFacebookConnectBonusAvailable
            );

            newHighscorePanel.gameObject.SetActive(data.isNewHighscore);
            _score = data.score;
            // The default claim starts invisible and unclickable; only ShrinkToSimpleClaimLayout
            // reveals it.
            defaultClaimContainer.alpha = 0;
            defaultClaimContainer.blocksRaycasts = false;

            // In the full layout the small button claims without watching and the double button
            // opens the ad wheel; both lose their listeners on shrink.
            doubleClaimButton.AddClickListener(HandleDoubleButtonPressed);
            smallClaimButton.AddClickListener(HandleClaimButtonPressed);

            var config = _configService.GetConfig<GameplayResultAdWheelConfig>();
            int unlockLevel = config.unlockLevel;
            bool isUserHighEnough = _commandFactory.Get<application.IsUserProgressHighEnoughCommand>().Execute(unlockLevel, 1);

            // All three conditions must hold to offer the wheel; a level that earned no coins,
            // competition resources, piggy bank amount or gathered resources goes straight to the
            // simple layout without animation.
            if (_featureFlags.levelResultAdWheel && false != isUserHighEnough
                                                 && HasAnyReward(data)) {
                StartCoroutine(UpdateStateRoutine());
            }
            else {
                ShrinkToSimpleClaimLayout(false);
            }
        }

        protected override Sequence CreateOpenSequence() {
            Sequence sequence = base.CreateOpenSequence();

            // Every tween uses From(), so each element animates from the given value to its
            // current state; From(true) on the rewards move is relative, so they slide in from 200
            // units above their resting place, and the score counts up from 0 to _score over 0.5
            // seconds.
            sequence
                // Banner
                .Insert(0.2f, bannerCanvasGroup.DOFade(0.0f, 0.1f).From())
                .Insert(0.2f,
                        bannerCanvasGroup.transform.DOScaleX(0.1f, 0.5f).From().SetEase(Ease.OutBack))
                // Rewards
                .Insert(1.0f * UPDATE_UI_INTERVAL, rewardsCanvasGroup.DOFade(0.0f, UPDATE_UI_INTERVAL).From())
                .Insert(1.0f * UPDATE_UI_INTERVAL, rewardsCanvasGroup.transform.DOLocalMoveY(200f, 0.5f).From(true).SetEase(Ease.OutBack))
                // Score number
                .Insert(0.2f,
                        DOTween.To(() => _score, (s) => scoreLabel.text = L.FormatNumber(s), 0, 0.5f).From()
                               .SetEase(Ease.Linear))
                // Highscore panel
                .Insert(0.7f, highscoreCanvasGroup.DOFade(0.0f, 0.1f).From())
                .Insert(0.7f,
                        highscoreCanvasGroup.transform.DOScale(2.0f, 0.5f).From().SetEase(Ease.OutBack));

            // Button start offset: the reward panel animation length plus the paw animation
            // length, e.g. 1.2 and 0.8 seconds give buttons fading at 2.0 and the music callback
            // at 2.3 within their sub-sequence.
            float currentSequenceDuration = 0;

            if (_activeRewardsPanel) {
                Sequence rewardPanelAnimation = _activeRewardsPanel.CreateShowAnimation();
                sequence.Insert(UPDATE_UI_INTERVAL * 2.0f, rewardPanelAnimation);
                currentSequenceDuration = rewardPanelAnimation.Duration();
            }

            Sequence pawAnimation = tierPanel.CreatePawAnimation();
            sequence.Join(pawAnimation);
            currentSequenceDuration += pawAnimation.Duration();

            // Buttons
            Sequence buttonsSequence = TweenFactory.UISequence();
            buttonsSequence
                .Insert(currentSequenceDuration, buttonCanvasGroup.DOFade(0.0f, UPDATE_UI_INTERVAL).From())
                .Insert(currentSequenceDuration, buttonCanvasGroup.transform.DOLocalMoveY(-100, UPDATE_UI_INTERVAL).From(true))
                .InsertCallback(currentSequenceDuration + UPDATE_UI_INTERVAL, () => {
                    _commandFactory.Get<FadeGameplayBackgroundMusicCommand>()
                        .Execute(Sounds.Music.GAMEPLAY_MUSIC_VOLUME);
                });

            sequence.Join(buttonsSequence);

            return sequence;
        }

        /// <summary>
        /// Polls ad status with one reusable wait object until the layout has shrunk, which
        /// CheckVideoAdStatus itself can trigger.
        /// </summary>
        private IEnumerator UpdateStateRoutine() {
            var waitInstruction = new ReusableWaitForSecondsRealtime(UPDATE_UI_INTERVAL);

            while (!_isShrinked) {
                CheckVideoAdStatus();
                yield return waitInstruction;
            }
        }

        /// <summary>
        /// Three outcomes: an available ad enables double claim and hides the spinner; a service
        /// still refreshing offers or warming up mediation shows the spinner and disables the
        /// button so the next poll retries; any other state gives up the wheel with an animated
        /// shrink.
        /// </summary>
        private void CheckVideoAdStatus() {
            var status = GameplayResultAdWheelQueries.IsAbleToWatchAnAd(
                _userDataModel.GetInventory().GetGameplayResultAdWheelInventory(),
                _configService.GetConfig<GameplayResultAdWheelConfig>(),
                _videoAdsService,
                _reachabilityService,
                _dateTimeService
            );

            if (status) {
                doubleClaimButton.interactable = true;
                videoAdsUiSpinner.gameObject.SetActive(false);
            }
            else if (_videoAdsService.GetState() == VideoAdsService.State.RefreshingOffers ||
                _videoAdsService.GetState() == VideoAdsService.State.WarmingUpMediation) {
                videoAdsUiSpinner.gameObject.SetActive(true);
                doubleClaimButton.interactable = false;
            }
            else {
                ShrinkToSimpleClaimLayout(true);
            }
        }

        /// <summary>
        /// The coins and gatheredResources checks are both guarded against null.
        /// </summary>
        private static bool HasAnyReward(GameplayResultsParameters data) {
            // Any single positive amount is enough, e.g. zero coins but a piggy bank amount of 5
            // still returns true.
            return data.oneTimeRewards != null && data.oneTimeRewards.coins > 0 ||
                   data.competitionResourceAmount > 0 ||
                   data.piggyBankRewardAmount > 0 ||
                   data.gatheredResources != null && data.gatheredResources.HasAnyResources();
        }

        /// <summary>
        /// One-way switch to the single claim button: moves the claim handler onto the default
        /// button, strips the small and double buttons, and swaps which container takes raycasts.
        /// Input is locked during the cross-fade and unlocked by the sequence's final callback.
        /// With isAnimated false the sequence is completed at once, so the layout changes
        /// immediately; a second call only logs a warning.
        /// </summary>
        private void ShrinkToSimpleClaimLayout(bool isAnimated) {
            if (!_isShrinked) {
                _isShrinked = true;
                BlockInputToken token = _blockInputEngine.LockInput("Shrink to simple claim layout");
                defaultClaimButton.AddClickListener(HandleClaimButtonPressed);
                smallClaimButton.onClick.RemoveAllListeners();
                doubleClaimButton.onClick.RemoveAllListeners();
                defaultClaimContainer.blocksRaycasts = true;
                doubleClaimContainer.blocksRaycasts = false;

                Sequence sequence = TweenFactory.UISequence()
                    .Join(defaultClaimContainer.DOFade(1, UPDATE_UI_INTERVAL))
                    .Join(doubleClaimContainer.DOFade(0, UPDATE_UI_INTERVAL))
                    .AppendCallback(() => _blockInputEngine.UnlockInput(token));

                if (!isAnimated) {
                    sequence.Complete();
                }
            }
            else {
                foundation.SBDebug.LogWarning("Attempt to shrink the results root multiple times.");
            }
        }

        /// <summary>
        /// Hides all three reward panels, then activates at most one: the full panel when both
        /// groups are present, the builders-coins-daily or resources-only panel when just one is,
        /// otherwise the no-rewards panel.
        /// </summary>
        private void ShowRewards(GameplayResultsParameters data,
            TimedRewardsGameplaySnapshotModel timedRewardsGameplaySnapshotModel)
        {
            rewardsPanel.gameObject.SetActive(false);
            rewardsPanelOnlyBuildersCoinsAndDailyItem.gameObject.SetActive(false);
            rewardsPanelOnlyResources.gameObject.SetActive(false);

            // A non-null oneTimeRewards counts even with zero coins, so it alone selects the
            // builders-coins-daily panel when resources are empty.
            bool hasBuildersOrCoinsOrDailyItem = data.collectedBuilder != null ||
                data.oneTimeRewards != null || data.dailyChallengeItemCollected.wasItemFound;
            bool hasResources = data.gatheredResources != null &&
                !data.gatheredResources.IsEmpty();

            Sprite competitionSprite = null;

            // Without general competition content the panel receives a null sprite.
            if (_timedEventsContentModel.IsGeneralCompetitionContentAvailable()) {
                competitionSprite = _timedEventsContentModel
                    .GetGeneralCompetitionContent()
                    .resourceSprite;
            }

            if (hasBuildersOrCoinsOrDailyItem && hasResources) {
                _activeRewardsPanel = rewardsPanel;
            }
            else if (hasBuildersOrCoinsOrDailyItem) {
                _activeRewardsPanel = rewardsPanelOnlyBuildersCoinsAndDailyItem;
            }
            else if (hasResources) {
                _activeRewardsPanel = rewardsPanelOnlyResources;
            }

            if (_activeRewardsPanel) {
                _activeRewardsPanel.gameObject.SetActive(true);

                _activeRewardsPanel.ShowRewards(
                    data,
                    competitionSprite,
                    timedRewardsGameplaySnapshotModel);
            }

            rewardsPanelNoRewards.gameObject.SetActive(_activeRewardsPanel == null);
        }

        /// <summary>
        /// Tracks "ignore" only while the wheel is still offered; a claim from the shrunk layout
        /// just dismisses.
        /// </summary>
        private void HandleClaimButtonPressed() {
            if (!_isShrinked) {
                _trackingService.TrackGameplayResultAdWheelSpin(new Dictionary<string, object> {
                    {"action", "ignore"}
                });
            }

            Dismiss();
        }

        private void HandleDoubleButtonPressed() {
            StartCoroutine(AdWheelRoutine());
        }

        /// <summary>
        /// Opens the ad wheel dialog with the active rewards panel and its reward positions; a
        /// cancel switches the results to the simple layout without animation, which also ends
        /// polling.
        /// </summary>
        private IEnumerator AdWheelRoutine() {
            var adWheelCommand = _commandFactory.Get<ShowModalDialogCommand<GameplayResultsAdWheelDialogRoot>>();
            yield return adWheelCommand.ExecuteAsync(
                root => {
                    root.Configure(
                        _activeRewardsPanel,
                        GameplayResultRewardPositions.FromContainer(_activeRewardsPanel),
                        _configService.GetConfig<GameplayResultAdWheelConfig>(),
                        _gameplayResultsParameters);
                },
                root => {
                    if (root.userAction == DefaultModalUserAction.Cancel) {
                        ShrinkToSimpleClaimLayout(false);
                    }
                });
        }
    }
}
