/*
 * Displays one mission as a tappable panel. Configure fills the description text, icon, expiry
 * timer, progress bar, background and ready badge from a Mission and its data source, and then
 * stores the mission. Taps are not handled here; they are forwarded through missionTappedSignal
 * with the panel itself as payload. SetSelectionState animates between normal and selected using
 * one of two layouts, chosen by the isNewMapUI flag that Configure sets and that defaults to
 * false. A panel can be configured again; the highlight alpha and badge scale are captured once,
 * on first use, and reused afterwards.
 */
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MissionPanelBehaviour : MonoBehaviour
    {
        #region Inspector

        public Image missionIcon;
        public TextMeshProUGUI descriptionLabel;
        public MissionPanelTimerBehaviour timerBehaviour;
        public Button button;
        public RectTransform highlightScaleGroup;
        public GameObject notificationBadge;

        [Header("Progress")]
        public Image progressBar;
        /// <summary>
        /// Bar tint for most missions; progressBarSpecialColor is used for timed event missions and
        /// the three coffee rush types, the same set that gets backgroundSpecial.
        /// </summary>
        public Color progressBarNormalColor;
        public Color progressBarSpecialColor;
        public TextMeshProUGUI progressLabel;

        [Header("Background")]
        public Image backgroundNormal;
        public Image backgroundSpecial;

        [Header("Icons")]
        public Sprite beatLevelT1Icon;
        public Sprite beatLevelT2Icon;
        public Sprite beatLevelT3Icon;
        public Sprite constructionSiteNotReadyIcon;
        public Sprite constructionSiteReadyIcon;
        public Sprite crimeSceneNotReadyIcon;
        public Sprite crimeSceneReadyIcon;
        public Sprite upgradeFactoryIcon;
        public Sprite tradeIcon;
        public Sprite goToCityIcon;
        public Sprite collectFromFactoriesIcon;
        public Sprite dailyChallengeIcon;
        public Sprite spinAdWheelIcon;
        public Sprite gameCenterIcon;
        public Sprite googlePlayIcon;
        public Sprite coffeeRushReachMonumentIcon;
        public Sprite coffeeRushUpdageToTier2Icon;
        public Sprite coffeeRushUpdageToTier3Icon;

        [Header("New Map UI")]
        public Image selectionHighlight;
        public RectTransform missionIconContainer;

        #endregion

        #region Members

        /// <summary>
        /// Picks which of the two animation branches SetSelectionState runs.
        /// </summary>
        bool _isNewMapUI = false;
        /// <summary>
        /// Alpha of selectionHighlight as set up in the inspector, read on the first Configure
        /// before the highlight is made transparent; Selected fades back up to this value. The flag
        /// keeps later Configure calls from reading the already cleared alpha of 0.
        /// </summary>
        float _selectionHighlightAlpha = 0f;
        bool _hasSelectionHighlightAlpha = false;
        /// <summary>
        /// Badge scale before any pulse tween changes it, captured on the first SetupReadyAnimation
        /// call so that restarting the pulse never compounds the 1.3x growth.
        /// </summary>
        Vector3 _badgeBaseScale = Vector3.one;
        bool _hasBadgeBaseScale = false;

        public enum SelectionState
        {
            Normal,
            Selected
        }

        #endregion

        #region Properties

        public Mission Mission { get; private set; }
        /// <summary>
        /// Listeners get the panel itself and can read which mission was tapped from its Mission
        /// property.
        /// </summary>
        public readonly Signal<MissionPanelBehaviour> missionTappedSignal = new Signal<MissionPanelBehaviour>();

        #endregion

        #region Init

        [UsedImplicitly]
        protected void Awake()
        {
            // Added once for the component's lifetime, so configuring the panel again adds no
            // further listeners; the payload's Mission always reflects the latest Configure.
            button.AddClickListener(() => missionTappedSignal.Dispatch(this));
        }

        /// <summary>
        /// Can be called repeatedly on the same panel; every visible field is rewritten each time.
        /// </summary>
        public void Configure(Mission mission, bool isSearchingForResources, IMissionPanelDataSource missionPanelDataSource, IDateTimeService dateTimeService, bool isNewMapUI)
        {
            // The three setup steps read the mission argument directly; the Mission property is
            // assigned only after them.
            SetupDescriptionAndIcon(mission, isSearchingForResources, missionPanelDataSource, dateTimeService);
            SetupProgress(mission);
            SetupBackground(mission);
            Mission = mission;

            _isNewMapUI = isNewMapUI;
            // selectionHighlight may be unassigned here. When present, it is reset to white at
            // zero alpha, so a freshly configured panel starts in the unselected look for the new
            // map layout.
            if (selectionHighlight != null)
            {
                if (!_hasSelectionHighlightAlpha)
                {
                    _selectionHighlightAlpha = selectionHighlight.color.a;
                    _hasSelectionHighlightAlpha = true;
                }
                selectionHighlight.color = new Color(1f, 1f, 1f, 0f);
            }
        }

        /// <summary>
        /// Builds the text, icon and expiry from mission.type in one switch and writes all three to
        /// the UI at the end.
        /// </summary>
        void SetupDescriptionAndIcon(Mission mission, bool isSearchingForResources, IMissionPanelDataSource dataSource, IDateTimeService dateTimeService)
        {
            // Parse mission info
            string descriptionText = string.Empty;
            // Missions without a deadline keep this default-constructed value; only timed event,
            // daily challenge and coffee rush monument missions copy mission.expirationDate, and
            // the timer receives the result either way.
            Mission.ExpirationDate expirationDate = new Mission.ExpirationDate();
            // Stays null when no case assigns an icon, for example an unsupported type, and
            // missionIcon is then given null.
            Sprite iconSprite = null;

            switch (mission.type)
            {
                case Mission.Type.BeatNextLevel:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_beat_next_level, dataSource.GetLevelName(mission.target));
                    iconSprite = beatLevelT1Icon;
                    break;
                }
                case Mission.Type.BeatALevel:
                {
                    // The text depends on the config subtype and on isSearchingForResources, which
                    // chooses between a resources and a coins wording. An unexpected subtype logs
                    // an error and leaves the text empty and the icon null.
                    switch (mission.configMissionType)
                    {
                        case MissionConfig.MissionType.BeatALevelT2:
                            descriptionText = isSearchingForResources ?
                                L.Format(LocaKeys.CITY_mission_beat_mainbranch_t2_level_resoruces) :
                                L.Format(LocaKeys.CITY_mission_beat_mainbranch_t2_level_coins);
                            iconSprite = beatLevelT2Icon;
                            break;
                        case MissionConfig.MissionType.BeatALevelT3:
                            descriptionText = isSearchingForResources ?
                                L.Format(LocaKeys.CITY_mission_beat_mainbranch_t3_level_resoruces) :
                                L.Format(LocaKeys.CITY_mission_beat_mainbranch_t3_level_coins);
                            iconSprite = beatLevelT3Icon;
                            break;
                        case MissionConfig.MissionType.BeatASidebranchLevelT1:
                            descriptionText = isSearchingForResources ?
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t1_level_resoruces) :
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t1_level_coins);
                            iconSprite = beatLevelT1Icon;
                            break;
                        case MissionConfig.MissionType.BeatASidebranchLevelT2:
                            descriptionText = isSearchingForResources ?
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t2_level_resoruces) :
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t2_level_coins);
                            iconSprite = beatLevelT2Icon;
                            break;
                        case MissionConfig.MissionType.BeatASidebranchLevelT3:
                            descriptionText = isSearchingForResources ?
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t3_level_resoruces) :
                                L.Format(LocaKeys.CITY_mission_beat_sidebranch_t3_level_coins);
                            iconSprite = beatLevelT3Icon;
                            break;
                        default:
                            SBDebug.LogError("Unexpected mission config type for beat level", mission.configMissionType.ToString());
                            break;
                    }
                    break;
                }
                case Mission.Type.Trade:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_trade, dataSource.GetLevelName(mission.target));
                    iconSprite = tradeIcon;
                    break;
                }
                case Mission.Type.BuildFactory:
                {
                    // The number of resource options decides the wording: more than one gives a
                    // generic text naming the level, exactly one picks a text specific to that
                    // resource type, and zero logs an error and leaves the text empty. In every
                    // branch the icon depends only on mission.progress.IsCompleted.
                    var resourceOptions = dataSource.GetFactoryResourceOptions(mission.target);

                    if (resourceOptions.Count > 1)
                    {
                        descriptionText = mission.progress.IsCompleted ?
                            L.Format(LocaKeys.CITY_mission_build_factory_ready_v2, dataSource.GetLevelName(mission.target)) :
                            L.Format(LocaKeys.CITY_mission_build_factory_not_ready_v3, dataSource.GetLevelName(mission.target));
                    }
                    else if (resourceOptions.Count == 1)
                    {
                        switch (resourceOptions[0])
                        {
                            case Resource.Type.Common:
                                descriptionText = mission.progress.IsCompleted ?
                                    L.Format(LocaKeys.CITY_mission_build_factory_ready_tomato_v2) :
                                    L.Format(LocaKeys.CITY_mission_build_factory_not_ready_tomato_v2);
                                break;
                            case Resource.Type.Rare:
                                descriptionText = mission.progress.IsCompleted ?
                                    L.Format(LocaKeys.CITY_mission_build_factory_ready_apple_v2) :
                                    L.Format(LocaKeys.CITY_mission_build_factory_not_ready_apple_v2);
                                break;
                            case Resource.Type.Epic:
                                descriptionText = mission.progress.IsCompleted ?
                                    L.Format(LocaKeys.CITY_mission_build_factory_ready_orange_v2) :
                                    L.Format(LocaKeys.CITY_mission_build_factory_not_ready_orange_v2);
                                break;
                            default:
                                SBDebug.LogError("Unsupported factory type for missions", resourceOptions[0].ToString());
                                break;
                        }
                    }
                    else
                    {
                        SBDebug.LogError("Unexpected factory resource options count", resourceOptions.Count.ToString());
                    }

                    iconSprite = mission.progress.IsCompleted ? constructionSiteReadyIcon : constructionSiteNotReadyIcon;
                    break;
                }
                case Mission.Type.UpgradeFactory:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_upgrade_factory_v2, dataSource.GetLevelName(mission.target));
                    iconSprite = upgradeFactoryIcon;
                    break;
                }
                case Mission.Type.BuildRestaurant:
                {
                    // Restaurants, monuments and roadblocks name the building through
                    // GetNonFactoryBuildingName and switch both text and icon on completion.
                    descriptionText = mission.progress.IsCompleted ?
                        L.Format(LocaKeys.CITY_mission_build_restaurant_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target)) :
                        L.Format(LocaKeys.CITY_mission_build_restaurant_not_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target));
                    iconSprite = mission.progress.IsCompleted ? constructionSiteReadyIcon : constructionSiteNotReadyIcon;
                    break;
                }
                case Mission.Type.BuildMonument:
                {
                    descriptionText = mission.progress.IsCompleted ?
                        L.Format(LocaKeys.CITY_mission_build_monument_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target)) :
                        L.Format(LocaKeys.CITY_mission_build_monument_not_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target));
                    iconSprite = mission.progress.IsCompleted ? crimeSceneReadyIcon : crimeSceneNotReadyIcon;
                    break;
                }
                case Mission.Type.BuildRoadblock:
                {
                    descriptionText = mission.progress.IsCompleted ?
                        L.Format(LocaKeys.CITY_mission_build_roadblock_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target)) :
                        L.Format(LocaKeys.CITY_mission_build_roadblock_not_ready_v2, dataSource.GetNonFactoryBuildingName(mission.target));
                    iconSprite = mission.progress.IsCompleted ? crimeSceneReadyIcon : crimeSceneNotReadyIcon;
                    break;
                }
                case Mission.Type.GoToCity:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_go_to_city, dataSource.GetCityName(mission.target.city));
                    iconSprite = goToCityIcon;
                    break;
                }
                case Mission.Type.CollectFromFactories:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_collect_from_factories_v2);
                    iconSprite = collectFromFactoriesIcon;
                    break;
                }
                case Mission.Type.TimedEvent:
                {
                    expirationDate = mission.expirationDate;
                    TimedEvent timedEvent = mission.timedEvent;
                    iconSprite = dataSource.GetTimedEventIcon(timedEvent);

                    // Competition events are checked in a fixed order: committed to enter the
                    // tournament, then qualification reward claimed, otherwise still qualifying.
                    // Every other timed event type shares the treasure hunt text, and the icon
                    // comes from the data source for all of them.
                    if (timedEvent.Type == TimedEventConstants.Type.Competition)
                    {
                        var competitionEvent = (CompetitionTimedEvent)timedEvent;
                        if (competitionEvent.IsCommittedToEnterTournament())
                            descriptionText = L.Format(LocaKeys.EVENT_mission_beat_powerup_competition_tournament);
                        else if (competitionEvent.HasClaimedQualificationReward())
                            descriptionText = L.Format(LocaKeys.EVENT_mission_beat_powerup_competition_enter_tournament);
                        else
                            descriptionText = L.Format(LocaKeys.EVENT_mission_beat_powerup_competition_qualifying);
                    }
                    else
                    {
                        descriptionText = L.Format(LocaKeys.EVENT_mission_beat_treasurehunt);
                    }

                    break;
                }
                case Mission.Type.DailyChallenge:
                {
                    expirationDate = mission.expirationDate;
                    descriptionText = L.Format(LocaKeys.CITY_mission_daily_challenge);
                    iconSprite = dailyChallengeIcon;
                    break;
                }
                case Mission.Type.SpinAdWheel:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_adwheel);
                    iconSprite = spinAdWheelIcon;
                    break;
                }
                case Mission.Type.SocialIdentityLogin:
                {
                    // Only the iPhone player gets the Game Center text and icon; every other
                    // platform, the editor included, gets the Google Play ones.
                    descriptionText = Application.platform == RuntimePlatform.IPhonePlayer ?
                        L.Format(LocaKeys.CITY_mission_login_gamecenter) :
                        L.Format(LocaKeys.CITY_mission_login_googleplay);
                    iconSprite = Application.platform == RuntimePlatform.IPhonePlayer ?
                        gameCenterIcon :
                        googlePlayIcon;
                    break;
                }
                case Mission.Type.CoffeeRushReachMonument:
                {
                    expirationDate = mission.expirationDate;
                    // The level of the first unbuilt blocker, taken from the data source, is the
                    // format argument of the description.
                    var monumentLevel = dataSource.GetFirstUnbuiltBlockerLevel();
                    descriptionText = L.Format(LocaKeys.CITY_mission_coffeerush_reach_monument, monumentLevel);
                    iconSprite = coffeeRushReachMonumentIcon;
                    break;
                }
                case Mission.Type.CoffeeRushUpgradeToTier2:
                {
                    // Tier 2 and tier 3 upgrade missions share one text and differ only in their
                    // icon.
                    descriptionText = L.Format(LocaKeys.CITY_mission_coffeerush_upgrade);
                    iconSprite = coffeeRushUpdageToTier2Icon;
                    break;
                }
                case Mission.Type.CoffeeRushUpgradeToTier3:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_coffeerush_upgrade);
                    iconSprite = coffeeRushUpdageToTier3Icon;
                    break;
                }
                case Mission.Type.Quest:
                {
                    descriptionText = L.Format(LocaKeys.CITY_mission_beat_quests);
                    iconSprite = dailyChallengeIcon;
                    break;
                }
                default:
                {
                    // An unsupported type only logs; the label is then cleared to empty, the timer
                    // gets the default expiry and the icon becomes null.
                    SBDebug.LogError("Unsupported mission type to display", mission.type.ToString());
                    break;
                }
            }

            // All three outputs are written on every path, error cases included, so nothing from a
            // previous Configure stays on the panel.
            descriptionLabel.text = descriptionText;
            timerBehaviour.Configure(expirationDate, dateTimeService);
            missionIcon.sprite = iconSprite;
        }

        void SetupProgress(Mission mission)
        {
            // IsRelevant controls the visibility of both the bar and the label; the ready check
            // below can still force the bar on.
            bool isProgressRelevant = mission.progress.IsRelevant;
            progressBar.gameObject.SetActive(isProgressRelevant);

            // Same four types as in SetupBackground; both checks need to list the same types for
            // the bar color to match the background.
            bool isSpecialEvent = mission.type == Mission.Type.TimedEvent ||
                mission.type == Mission.Type.CoffeeRushReachMonument ||
                mission.type == Mission.Type.CoffeeRushUpgradeToTier2 ||
                mission.type == Mission.Type.CoffeeRushUpgradeToTier3;

            progressBar.color = isSpecialEvent ? progressBarSpecialColor : progressBarNormalColor;
            progressLabel.gameObject.SetActive(isProgressRelevant);

            if (isProgressRelevant)
            {
                // Setup progress values
                progressBar.fillAmount = (float)mission.progress.collected / mission.progress.needed;
                progressLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, mission.progress.collected, mission.progress.needed);
            }

            // Handle ready state
            bool isReady = ReadyMissionsHelper.IsReady(mission);
            SetupReadyAnimation(isReady);

            // For a relevant mission, ready overrides the computed fill, e.g. 3 of 5 is still
            // drawn as a full bar.
            if (isReady)
            {
                // Make sure progress bar is maxed out and shows the progress bar even if it's not relevant
                progressBar.gameObject.SetActive(true);
                progressBar.fillAmount = 1;
            }
        }

        /// <summary>
        /// Exactly one of the two backgrounds is active: the special one for timed event and coffee
        /// rush missions, the normal one for the rest.
        /// </summary>
        void SetupBackground(Mission mission)
        {
            bool isSpecialEvent = mission.type == Mission.Type.TimedEvent ||
                mission.type == Mission.Type.CoffeeRushReachMonument ||
                mission.type == Mission.Type.CoffeeRushUpgradeToTier2 ||
                mission.type == Mission.Type.CoffeeRushUpgradeToTier3;

            backgroundSpecial.gameObject.SetActive(isSpecialEvent);
            backgroundNormal.gameObject.SetActive(!isSpecialEvent);
        }

        /// <summary>
        /// Shows or hides the badge and restarts its pulse; it runs on every Configure through
        /// SetupProgress.
        /// </summary>
        void SetupReadyAnimation(bool showReadyAnimation)
        {
            notificationBadge.SetActive(showReadyAnimation);

            // Tweens targeting the badge transform are killed first, so configuring again stops
            // the previous endless loop instead of stacking a new one on top. This also happens
            // when the badge is being hidden.
            DOTween.Kill(notificationBadge.transform);
            if (!_hasBadgeBaseScale)
            {
                _badgeBaseScale = notificationBadge.transform.localScale;
                _hasBadgeBaseScale = true;
            }
            // Resetting to the base scale before building the sequence makes the pulse scale from
            // the base rather than from a value caught mid-pulse.
            notificationBadge.transform.localScale = _badgeBaseScale;

            if (showReadyAnimation)
            {
                // Loops forever (-1). It grows to 1.3x the base scale in 0.3s, then returns to
                // that scale over 0.5s, for a 0.8s cycle. The base scale is read the first time this
                // runs, e.g. 1 goes to 1.3 and back to 1.
                TweenFactory.UISequence()
                    .SetRecyclable(true)
                    .SetAutoKill()
                    .SetLoops(-1)
                    .SetTarget(notificationBadge.transform)
                    .Insert(0f, notificationBadge.transform.DOScale(notificationBadge.transform.localScale * 1.3f, 0.3f))
                    .Insert(0.3f, notificationBadge.transform.DOScale(notificationBadge.transform.localScale, 0.5f));
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each call starts a new tween sequence from the current values, so switching states
        /// mid-animation continues from wherever the previous tween left the panel.
        /// </summary>
        public void SetSelectionState(SelectionState newSelectionState)
        {
            switch (newSelectionState)
            {
                case SelectionState.Normal:
                    if (_isNewMapUI)
                    {
                        // New map layout, Normal: the highlight fades to fully transparent while
                        // the icon container moves to anchored x 630, both over 0.15s.
                        TweenFactory.UISequence().Join(selectionHighlight.DOFade(0f, 0.15f)).Join(missionIconContainer.DOAnchorPosX(630f, 0.15f));
                    }
                    else
                    {
                        // Old layout, Normal: the left and bottom offsets of highlightScaleGroup
                        // return to zero over 0.2s, undoing the selected widening.
                        TweenFactory.UISequence().Append(DOTween.To(() => highlightScaleGroup.offsetMin, (o) => highlightScaleGroup.offsetMin = o, Vector2.zero, 0.2f));
                    }
                    break;
                case SelectionState.Selected:
                    if (_isNewMapUI)
                    {
                        // New map layout, Selected: the highlight fades up to the stored alpha and
                        // the icon container moves to x 600, 30 units left of its normal position,
                        // both over 0.15s.
                        TweenFactory.UISequence().Join(selectionHighlight.DOFade(_selectionHighlightAlpha, 0.15f)).Join(missionIconContainer.DOAnchorPosX(600f, 0.15f));
                    }
                    else
                    {
                        // Old layout, Selected: offsetMin goes to (-80, 0) over 0.1s, moving the
                        // left edge 80 units outward so the group widens to the left while its
                        // bottom edge stays put.
                        TweenFactory.UISequence().Append(DOTween.To(() => highlightScaleGroup.offsetMin, (o) => highlightScaleGroup.offsetMin = o, new Vector2(-80, 0f), 0.1f));
                    }
                    break;
                default:
                    // Only logs; no tween is started for an unknown state.
                    SBDebug.LogError("Unsupported selection state", newSelectionState.ToString());
                    break;
            }
        }

        #endregion
    }
}
