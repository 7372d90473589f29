/*
 * Builds and runs the modal that is shown before a level starts. Configure fills the title,
 * objective icon and reward panels from a Data value and the injected user, feature and event
 * models, and it shows either the timed-rewards panel or one of two boost shop panels. Configure
 * must run before the dialog opens, because the open animation reads the appearance mode and which
 * panels are active. The dialog is dismissed with a UserAction: Close from the close or back
 * button, Start from play, and SlideToNext or SlideToPrevious when a horizontal swipe is released
 * far enough. The drag handlers share the drag state and the neighbour flags, and the chosen
 * action also selects the close animation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
    /// <summary>
    /// Dismiss hands back one UserAction, and the pointer interfaces let the whole dialog be swiped
    /// sideways to switch to a neighbouring level.
    /// </summary>
    public class CityStartLevelImprovedDialogRoot : AnimatedModalSceneRoot<CityStartLevelImprovedDialogRoot.UserAction>, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
    {
        /// <summary>
        /// Input for Configure; oneTimeRewards must hold at least one entry whenever tiers are
        /// locked, because its element 0 is read for the coin amount.
        /// </summary>
        public struct Data
        {
            public NodePath nodePath;

            public ObjectiveType objective;

            public int currentTier;

            public bool areAllTiersBeaten;

            public List<LevelTierRewards> oneTimeRewards;

            public List<Resource.Type> resourceRewardTypes;

            public Dictionary<int, BuilderTierConfig> buildersPresence;

            public string CI_levelToLaunchName;

            /// <summary>
            /// Selects the open animation: None plays the staggered panel animation, the other
            /// values slide the dialog in horizontally.
            /// </summary>
            public AppearanceMode appearanceMode;

            /// <summary>
            /// Together with hasPreviousLevel, decides whether a swipe may dismiss the dialog or is
            /// clamped and snapped back.
            /// </summary>
            public bool hasNextLevel;

            public bool hasPreviousLevel;

            public StartLevelDialogHighlightData highlightData;

            public bool areTiersUnlocked;

            public PowerUpType currentTierPowerUpType;
        }

        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected IResourceDescriptionConfig _resourceDescriptionConfig;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IFacebookService _facebookService;

        [Inject]
        protected FacebookModel _facebookModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected ITimedRewardService _timedRewardService;

        [Inject]
        protected ITimedRewardDescriptionConfig _timedRewardDescriptionConfig;

        public CanvasScaler canvasScaler;

        public TextMeshProUGUI titleLabel;

        public TextMeshProUGUI CI_levelToLaunchLabel;

        public InputField CI_skipToRowField;

        public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

        public Image objectiveIcon;

        public Button closeButton;

        public Button playButton;

        public GameObject resourceRewardsPanel;

        public ResourceListPanel resourceRewardsList;

        public Camera uiCamera;

        public FacebookPanel facebookPanel;

        public BaseBoostShopPanel boostShopPanelA;

        public BaseBoostShopPanel boostShopPanelB;

        public LevelRewardsPanel levelRewardsPanel;

        public LevelRewardsNoTiersPanel levelRewardsNoTiersPanel;

        public CityStartLevelTimedRewardsPanel timedRewardsPanel;

        [Header("Animation")]
        public CanvasGroup titleCanvasGroup;

        public CanvasGroup playButtonCanvasGroup;

        public Image boostPaperImage;

        public Image whitePaperImage;

        private AppearanceMode _appearanceMode;

        /// <summary>
        /// Fraction of the screen width that a swipe can travel toward a missing neighbour, e.g.
        /// 216 px on a 1080 px wide screen; the slide-in tweens also use this value as their
        /// duration in seconds.
        /// </summary>
        private const float BLOCKED_SLIDE_DISTANCE_FACTOR = 0.2f;

        /// <summary>
        /// Fraction of the screen width a released swipe must exceed to dismiss toward a neighbour,
        /// e.g. more than 378 px on a 1080 px screen.
        /// </summary>
        private const float SLIDE_OUT_TRESHOLD_FACTOR = 0.35f;

        private bool _hasNextLevel;

        private bool _hasPreviousLevel;

        /// <summary>
        /// Only one pointer drives a drag; events from other pointer ids are ignored while this is
        /// set.
        /// </summary>
        private bool _isDragging;

        private int _dragPointerId;

        /// <summary>
        /// Set in Configure to panel A or B; used by the open animation and when the timed rewards
        /// run out.
        /// </summary>
        private BaseBoostShopPanel _currentBoostShopPanel;

        /// <summary>
        /// Built at the end of Configure and passed to the boost shop dialog when a boost is
        /// clicked.
        /// </summary>
        private TierPath _tierPath;

        public enum AppearanceMode
        {
            None,
            SlideInFromLeft,
            SlideInFromRight
        }

        public enum UserAction
        {
            Close,
            Start,
            SlideToNext,
            SlideToPrevious
        }

        /// <summary>
        /// Button listeners are added here once, so repeated Configure calls do not duplicate them.
        /// </summary>
        public override void OnPostConstruct()
        {
            closeButton.AddClickListener(HandleCloseButtonClicked);
            playButton.AddClickListener(HandlePlayButtonClicked);
        }

        private void HandleCloseButtonClicked()
        {
            Dismiss(UserAction.Close);
        }

        private void HandlePlayButtonClicked()
        {
            Dismiss(UserAction.Start);
        }

        public void Configure(Data data)
        {
            this._appearanceMode = data.appearanceMode;
            this._hasNextLevel = data.hasNextLevel;
            this._hasPreviousLevel = data.hasPreviousLevel;
            IDailyChallengeInventoryReadonly dailyChallengeInventoryReadonly = this._userDataModel.GetInventory().GetDailyChallengeInventory();
            // Daily challenge counts as active only when the feature flag is on, the feature is
            // unlocked and the inventory reports it active at the current local time.
            bool isDailyChallengeActive = this._featureFlags.dailyChallenge && this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) && dailyChallengeInventoryReadonly.IsActive(this._dateTimeService.Now(DateTimeType.Local));
            // This level is a daily challenge level only if its node path is still among the
            // remaining nodes.
            bool isDailyChallenge = isDailyChallengeActive && dailyChallengeInventoryReadonly.GetRemainingNodes().Contains(data.nodePath);
            this.titleLabel.text = L.Format(LocaKeys.CITY_start_level_level_label, LevelNodeNameHelper.GetNumber(data.nodePath, _cityModel.GetCityConfig()));
            this.objectiveIcon.sprite = this.objectiveDescriptionsConfig.GetConfig(data.objective).menuIcon;

            // Exactly one of the two reward panels is active, chosen by whether tiers are unlocked
            // for this level.
            this.levelRewardsPanel.gameObject.SetActive(data.areTiersUnlocked);
            this.levelRewardsNoTiersPanel.gameObject.SetActive(!data.areTiersUnlocked);
            if (data.areTiersUnlocked)
            {
                LevelRewardsPanel.LevelRewardsCompetitionResourceVo competitionResourceVo = GetCompetitionResourceVo(data.currentTierPowerUpType);
                this.levelRewardsPanel.Configure(data.oneTimeRewards, data.buildersPresence, data.currentTier, data.areAllTiersBeaten, isDailyChallenge, dailyChallengeInventoryReadonly.GetObjective(), competitionResourceVo);

            }
            else
            {
                // A tier value above 1 marks the tier one bonus as reached, e.g. currentTier 2
                // gives true and currentTier 1 gives false.
                bool hasTierOneBonusAlreadyAchieved = data.currentTier > 1;
                this.levelRewardsNoTiersPanel.Configure(data.oneTimeRewards[0].coins, hasTierOneBonusAlreadyAchieved);
            }

            // The panel is hidden when there are no resource types, but the list is still updated
            // with the empty collection.
            this.resourceRewardsPanel.SetActive(data.resourceRewardTypes.Count > 0);
            this.resourceRewardsList.UpdateWithResourceTypes(data.resourceRewardTypes, this._resourceDescriptionConfig);

            // Timed rewards and coffee rush share one panel, and when either is showing the boost
            // shop stays hidden.
            bool isShowingTimedRewards = this._timedRewardService.HasAnyActiveReward();

            IUserProgressReadonly progress = _userDataModel.GetProgress();
            ICoffeeRushProgress coffeeRushProgress = progress.GetCoffeeRushProgress();
            bool isShowingCoffeeRush = _featureFlags.coffeeRush && CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress);

            // When coffee rush is off, only hasCoffeeRush is set, so the panel gets no end time or
            // reward types.
            CityStartLevelTimedRewardsPanel.CityStartLevelCoffeeRushSetUpVo coffeeRushSetup;
            if (isShowingCoffeeRush)
            {
                CoffeeRushConfig coffeeRushConfig = this._configService.GetConfig<CoffeeRushConfig>();
                coffeeRushSetup = new CityStartLevelTimedRewardsPanel.CityStartLevelCoffeeRushSetUpVo
                {
                    hasCoffeeRush = true,
                    dateTimeService = _dateTimeService,
                    endTime = coffeeRushProgress.GetTimeOfCoffeeRushEnd(),
                    rewardTypes = CoffeeRushQueries.GetCurrentTimedRewardItemConfigs(coffeeRushProgress, coffeeRushConfig)
                };
            }
            else
            {
                coffeeRushSetup = new CityStartLevelTimedRewardsPanel.CityStartLevelCoffeeRushSetUpVo
                {
                    hasCoffeeRush = false
                };
            }

            this.timedRewardsPanel.Setup(this._timedRewardService, this._timedRewardDescriptionConfig, coffeeRushSetup);
            this.timedRewardsPanel.gameObject.SetActive(isShowingTimedRewards || isShowingCoffeeRush);
            // When every timed reward runs out, the panel hides and the boost shop appears in its
            // place.
            this.timedRewardsPanel.allRewardsTimedOutSignal.AddListener(HandleAllTimedRewardsFinished);

            this.ConfigureFacebookPanels(data);

            // Only three boost types have entries, and the loop below indexes this dictionary for
            // every BoostType except None, so any other value would throw KeyNotFoundException.
            Dictionary<BoostType, bool> boostIsFeatureUnlocked = new Dictionary<BoostType, bool>()
            {
                {BoostType.RemoveHinge, this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.REMOVE_HINGE_BOOST) },
                {BoostType.Fireball, this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.FIREBALL_BOOST) },
                {BoostType.BombRush, this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.BOMB_RUSH_BOOST) },
            };

            List<BoostType> boostTypes = EnumUtils.GetValues<BoostType>();
            boostTypes.Remove(BoostType.None);

            Dictionary<BoostType, int> boostUnlockLevels = new Dictionary<BoostType, int>();
            // Unlocked boosts get level 0; a locked boost asks GetBoostUnlockLevelCommand for the
            // level that unlocks it.
            foreach (BoostType boostType in boostTypes)
            {
                //Default Level 0 if the feature is unlocked.
                boostUnlockLevels[boostType] = boostIsFeatureUnlocked[boostType] ? 0 : _commandFactory.Get<GetBoostUnlockLevelCommand>().Execute(boostType).level;
            }

            // Both shop panels are hidden first, so at most one is visible: B when
            // singlePreGameBoostShop is on, otherwise A.
            bool singlePreGameBoostShop = this._featureFlags.singlePreGameBoostShop;
            this.boostShopPanelA.gameObject.SetActive(false);
            this.boostShopPanelB.gameObject.SetActive(false);
            this._currentBoostShopPanel = !singlePreGameBoostShop ? this.boostShopPanelA : this.boostShopPanelB;

            this._currentBoostShopPanel.gameObject.SetActive(!isShowingTimedRewards && !isShowingCoffeeRush);
            this._currentBoostShopPanel.Setup(this._userDataModel.GetInventory(), this._timedRewardService, GetRecommendedBoost(data.objective), boostIsFeatureUnlocked, boostUnlockLevels);
            this._currentBoostShopPanel.boostClickedSignal.AddListener(HandleBoostButtonClicked);

            // Runs after the panels are configured, so locked TIERS or RESOURCES features can
            // override the visibility set above.
            this.SetupForTutorial(data);
            this.SetupHighlights(data.highlightData);

            this.CI_levelToLaunchLabel.gameObject.SetActive(false);
            this.CI_skipToRowField.gameObject.SetActive(false);


            // Kept for the tracking data that HandleBoostButtonClicked passes to the boost shop
            // dialog.
            this._tierPath = new TierPath(data.nodePath, data.currentTier);
        }

        /// <summary>
        /// Returns null unless a collecting competition event exists, its general content is
        /// available and the tier's power-up is neither None nor SuppressSpawn; otherwise it packs
        /// the event icon and the multipliers for tiers 1, 2 and 3.
        /// </summary>
        private LevelRewardsPanel.LevelRewardsCompetitionResourceVo GetCompetitionResourceVo(PowerUpType currentTierPowerUpType)
        {
            CompetitionTimedEvent competitionTimedEvent = this._commandFactory.Get<GetCurrentCollectingCompetitionTimedEventCommand>().Execute();
            bool isPowerUPCompetitionType = currentTierPowerUpType != PowerUpType.None && currentTierPowerUpType != PowerUpType.SuppressSpawn;
            bool collectingCompetition = competitionTimedEvent != null && this._timedEventsContentModel.IsGeneralCompetitionContentAvailable() && isPowerUPCompetitionType;
            LevelRewardsPanel.LevelRewardsCompetitionResourceVo competitionResourceVo = null;
            if (collectingCompetition)
            {
                competitionResourceVo = new LevelRewardsPanel.LevelRewardsCompetitionResourceVo
                {
                    competitionResourceIcon = this._timedEventsContentModel.GetGeneralCompetitionContent().resourceSprite,
                    tierMultipliers = new[] { competitionTimedEvent.GetTierMultiplier(1), competitionTimedEvent.GetTierMultiplier(2), competitionTimedEvent.GetTierMultiplier(3) },
                    powerUpType = currentTierPowerUpType
                };
            }

            return competitionResourceVo;
        }

        /// <summary>
        /// Each flag turns on a separate highlight; a null resources list skips the resource
        /// highlights.
        /// </summary>
        private void SetupHighlights(StartLevelDialogHighlightData highlightData)
        {
            if (highlightData.resources != null)
            {
                foreach (Resource.Type resourceType in highlightData.resources)
                {
                    resourceRewardsList.StartResourceHighlight(resourceType);
                }
            }

            if (highlightData.builders)
            {
                levelRewardsPanel.HighlightBuilders();
            }

            if (highlightData.dailyChallenge)
            {
                levelRewardsPanel.HighlightDailyChallenge();
            }
            if (highlightData.competitionResourceMultiplier)
            {
                levelRewardsPanel.HighlightCompetitionResourceMulitplier();
            }
        }

        private void HandleAllTimedRewardsFinished()
        {
            PlayCloseTimedRewardsPanel();
        }

        /// <summary>
        /// Opens the boost shop dialog for the clicked boost with "start_level" as the source and
        /// the current tier path; no result callback is given.
        /// </summary>
        private void HandleBoostButtonClicked(BoostType boostType)
        {
            _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>().ExecuteAsync(r => r.SetupWithNewTrackingFlow(boostType, false, "start_level", _tierPath), null);
        }

        /// <summary>
        /// Checks in priority order: Fireball for Balloon or Collectibles objectives, BombRush for
        /// PigeonHouse, then RemoveHinge for any objective; e.g. PigeonHouse with bomb rush locked
        /// but remove hinge unlocked gives RemoveHinge, and with nothing unlocked the result is
        /// None.
        /// </summary>
        private BoostType GetRecommendedBoost(ObjectiveType objective)
        {
            BoostType boostType = BoostType.None;

            if (this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.FIREBALL_BOOST) && (objective == ObjectiveType.Balloon || objective == ObjectiveType.Collectibles))
            {
                boostType = BoostType.Fireball;
            }
            else if (this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.BOMB_RUSH_BOOST) && objective == ObjectiveType.PigeonHouse)
            {
                boostType = BoostType.BombRush;
            }
            else if (this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.REMOVE_HINGE_BOOST))
            {
                boostType = BoostType.RemoveHinge;
            }

            return boostType;
        }

        /// <summary>
        /// The high score stays 0 when the node path is invalid or the city or level progress is
        /// missing.
        /// </summary>
        private void ConfigureFacebookPanels(Data data)
        {
            int highScore = 0;

            if (data.nodePath.IsValid())
            {
                ICityProgressReadonly cityProgress = this._userDataModel.GetProgress().GetCityProgress(data.nodePath.city);

                if (cityProgress != null)
                {
                    ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress(data.nodePath);

                    if (levelProgress != null)
                    {
                        highScore = levelProgress.GetHighscore();
                    }
                }
            }

            facebookPanel.Configure(new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, new FacebookUIScoreData(data.nodePath, highScore)));

            bool isFirstTimePromoDelivery = this._commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute(false);
            // The bonus amount comes from GeneralConfig, and the command result decides whether
            // the panel shows it as a first-time promotion.
            this.facebookPanel.SetFacebookConnectionBonusState(this._configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount, isFirstTimePromoDelivery);
        }

        /// <summary>
        /// A locked TIERS feature reconfigures the no-tiers panel and hides the tiered panel no
        /// matter what data.areTiersUnlocked said.
        /// </summary>
        private void SetupForTutorial(Data data)
        {
            if (!this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.TIERS))
            {
                bool hasTierOneBonusAlreadyAchieved = data.currentTier > 1;
                this.levelRewardsNoTiersPanel.Configure(data.oneTimeRewards[0].coins, hasTierOneBonusAlreadyAchieved);
                this.levelRewardsPanel.gameObject.SetActive(false);
            }

            if (!this._userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RESOURCES))
            {
                this.resourceRewardsPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this method are compiled only when SPIRIT_BUBBLES_CI is
        /// defined.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_ShowLevelToLaunchName(string levelName)
        {
            // Stays hidden when the presentationMode debug option is true.
            if (!DebugOptions.Get<bool>("presentationMode"))
            {
                CI_levelToLaunchLabel.gameObject.SetActive(true);
                CI_levelToLaunchLabel.text = string.Format("Will launch: {0}", levelName);
            }
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_ParseSkipToRow()
        {
            // Empty or non-numeric text yields row 0, which is written to a static field on
            // SkipToHeightCommand.
            int rowToSkipTo;
            if (!int.TryParse(CI_skipToRowField.text, out rowToSkipTo))
            {
                rowToSkipTo = 0;
            }

            SkipToHeightCommand.skipToRow = rowToSkipTo;
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_ShowSkipToRowField()
        {
            if (!DebugOptions.Get<bool>("presentationMode"))
            {
                CI_skipToRowField.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The back button behaves like the close button and returns true.
        /// </summary>
        protected override bool HandleBackButton()
        {
            HandleCloseButtonClicked();
            return true;
        }

        #region Drag handling

        /// <summary>
        /// Only the first pointer starts a drag; DOKill stops any running tween on the transform,
        /// such as a snap-back, so it does not fight the finger.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!_isDragging)
            {
                _isDragging = true;
                _dragPointerId = eventData.pointerId;
                canvasGroup.transform.DOKill();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_isDragging && eventData.pointerId == _dragPointerId)
            {
                // Measured from the press position rather than the previous event, so the offset
                // is the total swipe distance.
                float deltaX = eventData.position.x - eventData.pressPosition.x;

                // Block the slide out when there is no next or previous level.
                if (deltaX < 0 && !_hasNextLevel)
                {
                    // Example: with no next level on a 1080 px screen, a swipe of -500 px is
                    // clamped to -216 px.
                    deltaX = Mathf.Max(-BLOCKED_SLIDE_DISTANCE_FACTOR * Screen.width, deltaX);
                }
                if (deltaX > 0 && !_hasPreviousLevel)
                {
                    deltaX = Mathf.Min(BLOCKED_SLIDE_DISTANCE_FACTOR * Screen.width, deltaX);
                }

                // Converts screen pixels to canvas units; e.g. a reference width of 720 on a 1080
                // px screen moves the dialog 144 units for a 216 px swipe.
                canvasGroup.transform.localPosition = Vector3.right * deltaX * canvasScaler.referenceResolution.x / Screen.width;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_isDragging && eventData.pointerId == _dragPointerId)
            {
                float deltaX = eventData.position.x - eventData.pressPosition.x;
                EndDragWithDeltaX(deltaX);
            }
        }

        /// <summary>
        /// A new press during a drag ends it with zero offset, which snaps the dialog back.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            // This should never happen, but just in case.
            // Prevent "catching" the animation by cancelling the drag.
            if (_isDragging)
            {
                EndDragWithDeltaX(0);
            }
        }

        /// <summary>
        /// A swipe left past the threshold goes to the next level and a swipe right goes to the
        /// previous one, but only if that level exists; anything else tweens back to the centre
        /// over 0.1 s.
        /// </summary>
        private void EndDragWithDeltaX(float deltaX)
        {
            if (deltaX < -SLIDE_OUT_TRESHOLD_FACTOR * Screen.width && _hasNextLevel)
            {
                Dismiss(UserAction.SlideToNext);
            }
            else if (deltaX > SLIDE_OUT_TRESHOLD_FACTOR * Screen.width && _hasPreviousLevel)
            {
                Dismiss(UserAction.SlideToPrevious);
            }
            else
            {
                TweenFactory.UISequence().Append(canvasGroup.transform.DOLocalMove(Vector3.zero, 0.1f));
            }

            // Cleared on every path, so the next OnBeginDrag can start a fresh drag.
            _isDragging = false;
        }

        #endregion

        #region Animation
        /// <summary>
        /// The From tweens animate from the given value to the current one; SlideInFromLeft starts
        /// 500 units left and fully transparent, and SlideInFromRight starts 500 units right.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            return this._appearanceMode == AppearanceMode.None ? this.CreateOpenAnimation() : TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true).Insert(0, this.canvasGroup.DOFade(0, BLOCKED_SLIDE_DISTANCE_FACTOR).From()).Insert(0f, this.canvasGroup.transform.DOLocalMoveX(this._appearanceMode != AppearanceMode.SlideInFromLeft ? 500f : -500f, BLOCKED_SLIDE_DISTANCE_FACTOR).From()).InsertCallback(0, delegate
           {
               AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
           });
        }

        /// <summary>
        /// Slide actions fade out and move the dialog 1000 units over 0.1 s, left for SlideToNext
        /// and right for SlideToPrevious; Close and Start use the base close sequence.
        /// </summary>
        protected override Sequence CreateCloseSequence()
        {
            return userAction == UserAction.SlideToNext || this.userAction == UserAction.SlideToPrevious ? TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .Insert(0, this.canvasGroup.DOFade(0, 0.1f))
                .Insert(0f, this.canvasGroup.transform.DOLocalMoveX(this.userAction != UserAction.SlideToNext ? 1000f : -1000f, 0.1f)) : base.CreateCloseSequence();
        }

        /// <summary>
        /// Staggers the base open sequence: the papers start at 0 s, the title at 0.1 s, the reward
        /// panel at 0.2 s, and the play button is aligned to the end of the sequence.
        /// </summary>
        private Sequence CreateOpenAnimation()
        {
            Sequence sequence = base.CreateOpenSequence();
            sequence.Insert(0f, this.boostPaperImage.DOFade(0, .1f).From());
            sequence.Insert(0f, this.boostPaperImage.transform.DOScaleY(.1f, .3f).From().SetEase(Ease.OutBack));

            sequence.Insert(.1f, this.whitePaperImage.DOFade(0, .1f).From());
            sequence.Insert(.1f, this.whitePaperImage.transform.DOScaleY(.1f, .3f).From().SetEase(Ease.OutBack));

            sequence.Insert(.1f, this.titleCanvasGroup.DOFade(0, 0.3f).From());
            sequence.Insert(.1f, this.titleCanvasGroup.transform.DOLocalMoveY(200, 0.3f).From());

            // Only the reward panel that Configure left active is animated.
            if (this.levelRewardsPanel.gameObject.activeInHierarchy)
            {
                sequence.Insert(.2f, this.levelRewardsPanel.CreateAnimation());
            }
            else if (this.levelRewardsNoTiersPanel.gameObject.activeInHierarchy)
            {
                sequence.Insert(.2f, this.levelRewardsNoTiersPanel.CreateAnimation());
            }

            IUserProgressReadonly progress = _userDataModel.GetProgress();
            ICoffeeRushProgress coffeeRushProgress = progress.GetCoffeeRushProgress();
            // Repeats the check from Configure, so the animated panel matches the panel that is
            // visible.
            bool isShowingCoffeeRush = this._featureFlags.coffeeRush && CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress);
            if (this._timedRewardService.HasAnyActiveReward() || isShowingCoffeeRush)
            {
                sequence.Insert(.1f, this.timedRewardsPanel.CreateShowAnimation());
            }
            else
            {
                sequence.Insert(.1f, this._currentBoostShopPanel.CreateAnimation());
            }

            sequence.InsertAlignedToEnd(this.playButtonCanvasGroup.DOFade(0, 0.3f).From());
            sequence.InsertAlignedToEnd(this.playButtonCanvasGroup.transform.DOLocalMoveY(-100, 0.3f).From());

            return sequence;
        }

        /// <summary>
        /// Puts the timed-rewards hide animation and then the boost shop animation into one
        /// sequence, and activates the boost shop panel.
        /// </summary>
        private void PlayCloseTimedRewardsPanel()
        {
            Sequence sequence = TweenFactory.UISequence();
            sequence.Append(this.timedRewardsPanel.CreateHideAnimation());
            sequence.Append(this._currentBoostShopPanel.CreateAnimation());

            this._currentBoostShopPanel.gameObject.SetActive(true);
        }

        #endregion
    }
}
