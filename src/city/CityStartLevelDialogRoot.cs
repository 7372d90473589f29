/*
 * Drives the modal shown before a level starts. Configure fills labels, reward panels, the
 * Facebook panel and one of two boost shop panels from a Data value and the injected models. It
 * also stores the appearance mode, the neighbour flags and the tier path that later steps read.
 * The Close and Play buttons, the back button and horizontal swipes all end the dialog through
 * Dismiss with a UserAction that the caller receives. The open, close, suspend and resume
 * sequences start and stop the reward particles, and choose between slide and full animations from
 * the stored mode and action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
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
    /// Implements the drag and pointer-down handler interfaces so the EventSystem delivers swipe
    /// events to this object; the generic argument is the result type passed to Dismiss.
    /// </summary>
    public class CityStartLevelDialogRoot : AnimatedModalSceneRoot<CityStartLevelDialogRoot.UserAction>, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler
    {
        /// <summary>
        /// Injected dependencies have a public setter for the injector and are read only inside the
        /// class; Configure reads most of them, so they must be set before it is called.
        /// </summary>
        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public IResourceDescriptionConfig _resourceDescriptionConfig { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public IFacebookService _facebookService { private get; set; }

        [Inject]
        public FacebookModel _facebookModel { private get; set; }

        [Inject]
        public FeatureFlags _featureFlags { protected get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }
        [Inject]
        public IDateTimeService _dateTimeService { private get; set; }
        [Inject]
        public ITimedRewardService _timedRewardService { private get; set; }

        /// <summary>
        /// Its referenceResolution.x converts screen-pixel drag distances into canvas-local units
        /// in OnDrag.
        /// </summary>
        public CanvasScaler canvasScaler;

        public TextMeshProUGUI                   titleLabel;
        public TextMeshProUGUI                   CI_levelToLaunchLabel;
        public ObjectiveDescriptionsConfig       objectiveDescriptionsConfig;
        public Image                             objectiveIcon;
        public Button                            closeButton;
        public Button                            playButton;
        public EpisodeRewardsPanel               rewardsPanel;
        public GameObject                        resourceRewardsPanel;
        public ResourceListPanel                 resourceRewardsList;
        public Camera                            uiCamera;
        public FacebookPanel                     facebookPanel;
        /// <summary>
        /// Only one of these two panels is active, chosen by the singlePreGameBoostShop flag, but
        /// CreateOpenAnimation animates both.
        /// </summary>
        public BaseBoostShopPanel                boostShopPanelA;
        public BaseBoostShopPanel                boostShopPanelB;

        /// <summary>
        /// Targets of the staggered open animation in CreateOpenAnimation; masteredText may be left
        /// unassigned, and every use checks it first.
        /// </summary>
        [Header("Animation")]
        public CanvasGroup      titleCanvasGroup;
        public CanvasGroup      playButtonCanvasGroup;
        public Image            boostPaperImage;
        public Image            whitePaperImage;
        public TextMeshProUGUI  rewardsHeadlineText;
        public TextMeshProUGUI  masteredText;

        /// <summary>
        /// Both buttons end the dialog, so the caller learns which one was pressed from the
        /// UserAction result.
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

        /// <summary>
        /// Holds everything Configure needs for one level; oneTimeRewards must hold at least one
        /// entry while the TIERS feature is locked, because SetupForTutorial reads its first
        /// element.
        /// </summary>
        public struct Data
        {
            public NodePath                                 nodePath;
            public ObjectiveType                            objective;
            public int                                      currentTier;
            public bool                                     areAllTiersBeaten;
            public List<LevelTierRewards>                   oneTimeRewards;
            public List<Resource.Type>                      resourceRewardTypes;
            public Dictionary<int, BuilderTierConfig>       buildersPresence;
            public string                                   CI_levelToLaunchName;
            public AppearanceMode                           appearanceMode;
            public bool                                     hasNextLevel;
            public bool                                     hasPreviousLevel;
            public StartLevelDialogHighlightData            highlightData;
        }

        public void Configure(Data data)
        {
            // Stored for CreateOpenSequence and the drag handlers, which run after Configure
            // returns.
            _appearanceMode = data.appearanceMode;
            _hasNextLevel   = data.hasNextLevel;
            _hasPreviousLevel = data.hasPreviousLevel;
            IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
            // The level counts as a daily challenge level only when the flag is on, the feature is
            // unlocked, the challenge is active at local now and the node is among the remaining
            // nodes; otherwise the rewards panel gets false.
            bool isDailyChallengeActive = _featureFlags.dailyChallenge && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) && dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local));
            bool isDailyChallengeLevel = isDailyChallengeActive && dailyChallengeInventory.GetRemainingNodes().Contains(data.nodePath);
            titleLabel.text = L.Format(LocaKeys.CITY_start_level_level_label, LevelNodeNameHelper.GetNumber(data.nodePath, _cityModel.GetCityConfig()));
            objectiveIcon.sprite = objectiveDescriptionsConfig.GetConfig(data.objective).menuIcon;
            rewardsPanel.Configure(data.oneTimeRewards, data.buildersPresence, data.currentTier, data.areAllTiersBeaten, isDailyChallengeLevel, dailyChallengeInventory.GetObjective());

            // Hidden when there are no resource rewards; SetupForTutorial may hide it again while
            // RESOURCES is locked.
            resourceRewardsPanel.SetActive(data.resourceRewardTypes.Count > 0);
            resourceRewardsList.UpdateWithResourceTypes(data.resourceRewardTypes, _resourceDescriptionConfig);

            ConfigureFacebookPanels(data);

            // Every BoostType except None must have a key here, because the loop below indexes
            // unlockMapping with each value and a missing key throws KeyNotFoundException.
            Dictionary<BoostType, bool> unlockMapping = new Dictionary<BoostType, bool>
                                                        {
                                                            { BoostType.RemoveHinge, _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.REMOVE_HINGE_BOOST) },
                                                            { BoostType.Fireball,    _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.FIREBALL_BOOST)     },
                                                            { BoostType.BombRush,    _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.BOMB_RUSH_BOOST)    }
                                                        };

            List<BoostType> boostTypes = EnumUtils.GetValues<BoostType>();
            boostTypes.Remove(BoostType.None);
            Dictionary<BoostType, int> unlockLevels = new Dictionary<BoostType, int>();
            foreach (BoostType boostType in boostTypes)
            {
                // Unlocked boosts get level 0; locked ones get the level from
                // GetBoostUnlockLevelCommand, which is passed to the shop panel together with the
                // unlock flags.
                unlockLevels[boostType] = unlockMapping[boostType] ? 0 : _commandFactory.Get<GetBoostUnlockLevelCommand>().Execute(boostType).level;
            }

            bool isSinglePreGameBoostShopEnabled = _featureFlags.singlePreGameBoostShop;
            boostShopPanelA.gameObject.SetActive(!isSinglePreGameBoostShopEnabled);
            boostShopPanelB.gameObject.SetActive(isSinglePreGameBoostShopEnabled);

            // The active panel reports boost taps to HandleBoostButtonClicked, which opens the
            // boost shop.
            if (isSinglePreGameBoostShopEnabled)
            {
                boostShopPanelB.Setup(_userDataModel.GetInventory(), _timedRewardService, GetRecommendedBoost(data.objective), unlockMapping, unlockLevels);
                boostShopPanelB.boostClickedSignal.AddListener(HandleBoostButtonClicked);
            }
            else
            {
                boostShopPanelA.Setup(_userDataModel.GetInventory(), _timedRewardService, GetRecommendedBoost(data.objective), unlockMapping, unlockLevels);
                boostShopPanelA.boostClickedSignal.AddListener(HandleBoostButtonClicked);
            }

            if (masteredText)
            {
                masteredText.gameObject.SetActive(data.areAllTiersBeaten);
            }

            // Runs after the rewards panel is configured above because, while TIERS is locked, it
            // configures that panel again with reduced data and replaces the first result.
            SetupForTutorial(data);

            SetupHighlights(data.highlightData);

            // Hidden first so the label stays hidden in builds where the conditional call below is
            // compiled away.
            CI_levelToLaunchLabel.gameObject.SetActive(false);
            CI_ShowLevelToLaunchName(data.CI_levelToLaunchName);

            // Set last; the boost shop callback and the particle timing in the open sequence read
            // it, so Configure must run before the dialog opens or a boost is tapped.
            _tierPath = new TierPath( data.nodePath, data.currentTier );
        }

        private        AppearanceMode _appearanceMode;
        private        bool           _hasNextLevel;
        private        bool           _hasPreviousLevel;
        private        TierPath       _tierPath;

        /// <summary>
        /// Starts the looping highlight on the chosen resource rewards, builder icons and daily
        /// challenge icons. Items that are missing, inactive in the hierarchy or lacking the
        /// highlight behaviour are skipped, so it relies on the panels having been configured
        /// first.
        /// </summary>
        private void SetupHighlights(StartLevelDialogHighlightData highlightData)
        {
            // A null resources list means no resource is highlighted.
            if (highlightData.resources != null)
            {
                foreach (Resource.Type resourceType in highlightData.resources)
                {
                    Transform resourceTransform = resourceRewardsList.TransformForElementOfResourceType(resourceType);

                    if (resourceTransform && resourceTransform.gameObject.activeInHierarchy)
                    {
                        CityStartLevelItemHighlightBehaviour behaviour = resourceTransform.GetComponent<CityStartLevelItemHighlightBehaviour>();

                        if (behaviour)
                        {
                            behaviour.PlayHighlightAnimation();
                        }
                    }
                }
            }

            if (highlightData.builders)
            {
                foreach (EpisodeRewardsPanelEntry entry in rewardsPanel.entries)
                {
                    if (entry.builderIcon.gameObject.activeInHierarchy)
                    {
                        CityStartLevelItemHighlightBehaviour behaviour = entry.builderIcon.GetComponent<CityStartLevelItemHighlightBehaviour>();

                        if (behaviour)
                        {
                            behaviour.PlayHighlightAnimation();
                        }
                    }
                }
            }

            if (highlightData.dailyChallenge)
            {
                foreach (EpisodeRewardsPanelEntry entry in rewardsPanel.entries)
                {
                    if (entry.dailyChallengeItemIcon.gameObject.activeInHierarchy)
                    {
                        CityStartLevelItemHighlightBehaviour behaviour = entry.dailyChallengeItemIcon.GetComponent<CityStartLevelItemHighlightBehaviour>();

                        if (behaviour)
                        {
                            behaviour.PlayHighlightAnimation();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the boost shop modal for the tapped boost with the "start_level" source and the
        /// stored tier path; no result handler is passed.
        /// </summary>
        private void HandleBoostButtonClicked(BoostType boostType)
        {
            _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>()
                           .ExecuteAsync(r =>
                                         {
                                             r.SetupWithNewTrackingFlow(boostType, false, "start_level", _tierPath);
                                         }, null);
        }

        /// <summary>
        /// Picks one boost by priority, and only among unlocked ones: Fireball for Balloon or
        /// Collectibles objectives, then BombRush for PigeonHouse, otherwise RemoveHinge. For
        /// example, PigeonHouse with BombRush locked but RemoveHinge unlocked gives RemoveHinge;
        /// with nothing unlocked the result is None.
        /// </summary>
        private BoostType GetRecommendedBoost(ObjectiveType objective) {
            var boostType = BoostType.None;
            if (_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.FIREBALL_BOOST) && (objective == ObjectiveType.Balloon || objective == ObjectiveType.Collectibles)) {
                boostType = BoostType.Fireball;
            } else if(_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.BOMB_RUSH_BOOST) && objective == ObjectiveType.PigeonHouse) {
                boostType = BoostType.BombRush;
            }else if (_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.REMOVE_HINGE_BOOST)) {
                boostType = BoostType.RemoveHinge;
            }

            return boostType;
        }

        private void ConfigureFacebookPanels(Data data)
        {
            // Stays 0 when the node path is invalid or there is no progress for the city or the
            // level, so a level never played shows a score of zero.
            int highscore = 0;
            if (data.nodePath.IsValid())
            {
                 ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(data.nodePath.city);

                if (cityProgress != null)
                {
                     ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress(data.nodePath);

                    if (levelProgress != null)
                    {
                        highscore = levelProgress.GetHighscore();
                    }
                }
            }
            facebookPanel.Configure(new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, new FacebookUIScoreData(data.nodePath, highscore)));
            // The bonus state pairs the configured reward amount with whether the connect bonus
            // can still be claimed.
            bool canConnectFacebookBonus = _commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute(false);
            facebookPanel.SetFacebookConnectionBonusState(_configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount, canConnectFacebookBonus);
        }

        /// <summary>
        /// While TIERS is locked, the rewards panel shows only the first tier's rewards, with no
        /// builders and no daily challenge; while RESOURCES is locked, the resource panel is hidden
        /// whatever Configure chose.
        /// </summary>
        private void SetupForTutorial(Data data)
        {
            if (!_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.TIERS))
            {
                List<LevelTierRewards>              fakeTierRewards                     = new List<LevelTierRewards>{data.oneTimeRewards[0]};
                Dictionary<int, BuilderTierConfig>  fakeBuildersPresences               = new Dictionary<int, BuilderTierConfig>();
                int                                 fakeNumberOfTiersOnJourney          = 1;
                // These fill the same argument slots as currentTier and areAllTiersBeaten in the
                // main Configure call; currentTier 2 makes this flag true, and currentTier 1 makes
                // it false.
                bool                                fakeAreThereMoreRewardsToCollect    = data.currentTier > 1;

                rewardsPanel.Configure(fakeTierRewards, fakeBuildersPresences, fakeNumberOfTiersOnJourney, fakeAreThereMoreRewardsToCollect, false, 0);
            }

            if (!_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RESOURCES))
            {
                resourceRewardsPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Compiled in only when SPIRIT_BUBBLES_CI is defined; otherwise calls to it, together with
        /// the evaluation of their arguments, are removed.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_ShowLevelToLaunchName(string levelName)
        {
            CI_levelToLaunchLabel.gameObject.SetActive(true);
            CI_levelToLaunchLabel.text = $"Will launch: {levelName}";
        }

        /// <summary>
        /// The back button acts like the close button and reports true to the base class.
        /// </summary>
        protected override bool HandleBackButton()
        {
            HandleCloseButtonClicked();
            return true;
        }

        /// <summary>
        /// Keeps the UI camera's depth in step with the modal stacking index, shifted by
        /// CANVAS_Z_INDEX_OFFSET, so cameras of higher modals render later.
        /// </summary>
        public override void SetZIndex(int index)
        {
            base.SetZIndex(index);
            uiCamera.depth = index + CANVAS_Z_INDEX_OFFSET;
        }

        /// <summary>
        /// Both are fractions of Screen.width: a drag toward a missing neighbour is capped at 20%,
        /// and a release beyond 35% toward an existing neighbour dismisses. On a 1080 px wide
        /// screen these are 216 px and 378 px. The first value also serves as a time offset in
        /// seconds in the open sequences.
        /// </summary>
        private const float BLOCKED_SLIDE_DISTANCE_FACTOR = 0.2f;
        private const float SLIDE_OUT_TRESHOLD_FACTOR     = 0.35f;

        /// <summary>
        /// Only the pointer that began the drag moves the dialog; drag events from other pointers
        /// are ignored.
        /// </summary>
        private bool _isDragging;
        private int  _dragPointerId;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!_isDragging)
            {
                _isDragging    = true;
                _dragPointerId = eventData.pointerId;
                // Stops any running snap-back tween so it does not compete with the finger.
                canvasGroup.transform.DOKill();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_isDragging && eventData.pointerId == _dragPointerId)
            {
                // Measured from the press position, so the content follows the total horizontal
                // distance rather than per-frame deltas.
                float deltaX = eventData.position.x - eventData.pressPosition.x;

                // A negative deltaX is a leftward swipe, which points toward the next level.
                if (deltaX < 0 && !_hasNextLevel)
                {
                    deltaX = Mathf.Max(-BLOCKED_SLIDE_DISTANCE_FACTOR * Screen.width, deltaX);
                }

                if (deltaX > 0 && !_hasPreviousLevel)
                {
                    deltaX = Mathf.Min(BLOCKED_SLIDE_DISTANCE_FACTOR * Screen.width, deltaX);
                }

                // Converts screen pixels into canvas units: with a reference width of 750 on a
                // 1500 px screen, a 300 px drag moves the content 150 units.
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
        /// A new press while a drag is still active, such as a second finger, ends the drag with
        /// zero distance, which snaps the content back.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_isDragging)
            {
                EndDragWithDeltaX(0);
            }
        }

        /// <summary>
        /// A release beyond 35% of the screen width toward an existing neighbour dismisses;
        /// anything else eases back to the centre in 0.1 s. On a 1000 px screen with a next level,
        /// -400 px gives SlideToNext and -300 px snaps back.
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
                canvasGroup.transform.DOLocalMove(Vector3.zero, 0.1f);
            }
            _isDragging = false;
        }

        /// <summary>
        /// Read by CreateOpenSequence: the slide modes fade in and slide from -500 or +500 units,
        /// while None plays the full staggered animation.
        /// </summary>
        public enum AppearanceMode
        {
            None,
            SlideInFromLeft,
            SlideInFromRight
        }

        /// <summary>
        /// Passed to Dismiss; CreateCloseSequence reads it to choose the slide-out animation.
        /// </summary>
        public enum UserAction
        {
            Close,
            Start,
            SlideToNext,
            SlideToPrevious
        }

        /// <summary>
        /// With no appearance mode, particles start later for higher tiers at 0.2 s plus 0.1 s per
        /// tier, so tier 3 starts them at 0.5 s; the slide-in starts them at 0.2 s, once the
        /// content has arrived.
        /// </summary>
        protected override Sequence CreateOpenSequence()
        {
            if (_appearanceMode == AppearanceMode.None)
            {
                return CreateOpenAnimation().InsertCallback(BLOCKED_SLIDE_DISTANCE_FACTOR + _tierPath.tier * 0.1f, () => { rewardsPanel.StartParticles(); });
            }
            // SetUpdate(true) makes the tweens run on unscaled time, so they still play while
            // Time.timeScale is zero.
            return DOTween.Sequence()
                          .SetRecyclable(true)
                          .SetAutoKill(true)
                          .SetUpdate(true)
                          .Insert(0, canvasGroup.DOFade(0, BLOCKED_SLIDE_DISTANCE_FACTOR).From())
                          .Insert(0, canvasGroup.transform.DOLocalMoveX(_appearanceMode == AppearanceMode.SlideInFromLeft ? -500 : 500, BLOCKED_SLIDE_DISTANCE_FACTOR).From())
                          .InsertCallback(0, () => { AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN); })
                          .InsertCallback(BLOCKED_SLIDE_DISTANCE_FACTOR, () => { rewardsPanel.StartParticles(); });
        }

        protected override Sequence CreateCloseSequence()
        {
            Sequence close; 
            // Slide-outs follow the swipe direction: SlideToNext exits left to -1000 units and
            // SlideToPrevious exits right to +1000, both in 0.1 s.
            if (userAction == UserAction.SlideToNext || userAction == UserAction.SlideToPrevious)
            {
                close = 
                    DOTween.Sequence()
                           .SetRecyclable(true)
                           .SetAutoKill(true)
                           .SetUpdate(true)
                           .Insert(0, canvasGroup.DOFade(0, 0.1f))
                           .Insert(0, canvasGroup.transform.DOLocalMoveX(userAction == UserAction.SlideToNext ? -1000 : 1000, 0.1f));
            }
            else
            {
                close = base.CreateCloseSequence();
            }
                
            // Particles stop at the start of every close path.
            close.InsertCallback(0, () => { rewardsPanel.StopParticles(); });
            return close;
        }

        protected override Sequence CreateSuspendSequence()
        {
            // Particles stop as soon as the dialog is suspended.
            return base.CreateSuspendSequence().InsertCallback(0, () => { rewardsPanel.StopParticles(); });
        }

        protected override Sequence CreateResumeSequence()
        {
            // Particles restart 0.3 s into the resume, not at its start.
            return base.CreateResumeSequence().InsertCallback(0.3f, () => { rewardsPanel.StartParticles(); });
        }

        /// <summary>
        /// Extends the base open sequence with staggered From tweens: the paper backgrounds from 0
        /// s, the title from 0.1 s, the reward headline and the panels from 0.2 s, and the play
        /// button and mastered text from 0.4 s. From(true) treats the given value as an offset from
        /// the current position.
        /// </summary>
        private Sequence CreateOpenAnimation()
        {
            Sequence open = base.CreateOpenSequence();

            open.Insert(0, boostPaperImage.DOFade(0, 0.1f).From());
            open.Insert(0, boostPaperImage.transform.DOScaleY(0.1f, 0.3f).From().SetEase(Ease.InOutCirc));

            open.Insert(0.1f, whitePaperImage.DOFade(0, 0.1f).From());
            open.Insert(0.1f, whitePaperImage.transform.DOScaleY(0.1f, 0.3f).From().SetEase(Ease.InOutCirc));

            open.Insert(0.1f, titleCanvasGroup.DOFade(0, 0.3f).From());
            open.Insert(0.1f, titleCanvasGroup.transform.DOLocalMoveY(200, 0.3f).From(true));

            open.Insert(BLOCKED_SLIDE_DISTANCE_FACTOR, DOTween.To(() => rewardsHeadlineText.alpha, a => rewardsHeadlineText.alpha = a, 0, 0.3f).From());
            open.Insert(BLOCKED_SLIDE_DISTANCE_FACTOR, rewardsHeadlineText.transform.DOLocalMoveY(100, 0.3f).From(true));

            open.Insert(BLOCKED_SLIDE_DISTANCE_FACTOR, rewardsPanel.CreateAnimation());
            open.Insert(BLOCKED_SLIDE_DISTANCE_FACTOR, boostShopPanelA.CreateAnimation());
            open.Insert(BLOCKED_SLIDE_DISTANCE_FACTOR, boostShopPanelB.CreateAnimation());

            open.Insert(0.4f, playButtonCanvasGroup.DOFade(0, 0.3f).From());
            open.Insert(0.4f, playButtonCanvasGroup.transform.DOLocalMoveY(-100, 0.3f).From(true));

            if (masteredText)
            {
                open.Insert(0.4f, masteredText.transform.DOScale(2, 0.3f).From().SetEase(Ease.InOutCirc));
                open.Insert(0.4f, DOTween.To(() => masteredText.alpha, a => masteredText.alpha = a, 0, 0.3f).From());
            }
            return open;
        }
    }
}
