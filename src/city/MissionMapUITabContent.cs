/*
 * Builds the missions tab of the map UI. On Configure it fills the header, spawns one
 * MissionPanelBehaviour per recommended mission from MissionsModel, and sets up the city badges
 * panel. Each panel gets this object as its IMissionPanelDataSource for city, level, building,
 * factory and timed-event lookups. Taps on a panel update the selected panel and a repeat-tap
 * counter, and both feed HandleMissionPanelSelectedCommand and the highlight code.
 * ReconfigureSelectedMissionHighlight and HandleBackgroundHighlightButton therefore only make
 * sense after a panel has been tapped. GetMissionPanelForTutorial picks one panel, and the first
 * tap on that panel also shows the tutorial hand.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class MissionMapUITabContent : BaseMapUITabContent, IMissionPanelDataSource
    {
        //========================================
        // Serialized Fields
        //========================================
        #region Serialized Fields

        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI subtitleLabel;
        public Transform missionPanelContainer;
        public MissionPanelBehaviour missionPanelPrefab;

        /// <summary>
        /// Activated and configured in SetupCityBadges; its tooltip is hidden whenever any mission
        /// panel is tapped.
        /// </summary>
        public CityBadgesPanel cityBadgesPanel;
        #endregion

        //========================================
        // Injected Fields
        //========================================
        #region Injected Fields

        [Inject]
        protected fenlevio.application.ContentService _contentService;

        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected ICityEngine _cityEngine;

        [Inject]
        protected fenlevio.application.TimedEventsContentModel _timedEventsContentModel;

        [Inject]
        protected MissionsModel _missionsModel;

        [Inject]
        protected fenlevio.application.IDateTimeService _dateTimeService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected fenlevio.application.UserDataModel _userDataModel;

        [Inject]
        protected ICoroutineRunner _coroutineRunner;

        #endregion

        //========================================
        // Runtime Evaluated Fields
        //========================================

        private int _subsequentTapIndex;
        /// <summary>
        /// Panel that was tapped last. It stays Selected until a different panel is tapped and
        /// supplies the mission for both highlight paths. _subsequentTapIndex above counts repeat
        /// taps on it, starting at 0.
        /// </summary>
        private MissionPanelBehaviour _prevSelectedMissionPanel;
        /// <summary>
        /// Panel chosen by GetMissionPanelForTutorial. Any panel tap clears it, so the tutorial
        /// hand is shown at most once per choice.
        /// </summary>
        private MissionPanelBehaviour _missionPanelForTutorial;

        /// <summary>
        /// Every spawned panel in creation order. The starting capacity of 6 only presizes the list
        /// and does not cap it.
        /// </summary>
        private readonly List<MissionPanelBehaviour>
            _missionPanelList = new List<MissionPanelBehaviour>(6);

        //========================================
        // Monobehaviour Lifecycle
        //========================================
        #region Monobehaviour Lifecycle

        public override void HandleBackgroundHighlightButton()
        {
            // Runs on the injected runner rather than on this component, because the routine may
            // close this content partway through.
            _coroutineRunner.StartRoutine(BackgroundHighlightSelectedRoutine());
        }

        /// <summary>
        /// Chooses and remembers the panel the tutorial points at. With an empty list nothing is
        /// chosen, and the last stored value, possibly null after a tap, is returned.
        /// </summary>
        public MissionPanelBehaviour GetMissionPanelForTutorial()
        {
            if (_missionPanelList.Count > 0)
            {
                // Highest priority is the first panel whose mission is ready and is of type
                // SpinAdWheel. Only after that come the type-based picks listed below.
                MissionPanelBehaviour adWheelPanel = _missionPanelList.Find(
                    panel => panel.Mission.type == Mission.Type.SpinAdWheel && ReadyMissionsHelper.IsReady(panel.Mission)
                );

                // mission prio
                // 2 - build factory
                // 3 - trade
                // 4 - build restaurant
                // 5 - all other
                MissionPanelBehaviour factoryPanel = _missionPanelList.Find(
                    panel => panel.Mission.type == Mission.Type.BuildFactory
                );
                MissionPanelBehaviour tradePanel = _missionPanelList.Find(
                    panel => panel.Mission.type == Mission.Type.Trade
                );
                MissionPanelBehaviour restaurantPanel = _missionPanelList.Find(
                    panel => panel.Mission.type == Mission.Type.BuildRestaurant
                );

                // Example: panels [Trade, BuildRestaurant, BuildFactory] with no ready ad wheel
                // give the BuildFactory panel. An ad-wheel mission that is not ready counts like
                // any other type, and a list with none of the listed types falls back to the first
                // panel.
                if (adWheelPanel != null)
                {
                    _missionPanelForTutorial = adWheelPanel;
                }
                else if (factoryPanel != null)
                {
                    _missionPanelForTutorial = factoryPanel;
                }
                else if (tradePanel != null)
                {
                    _missionPanelForTutorial = tradePanel;
                }
                else if (restaurantPanel != null)
                {
                    _missionPanelForTutorial = restaurantPanel;
                }
                else
                {
                    // No listed type matched, so the first spawned panel is used.
                    _missionPanelForTutorial = _missionPanelList[0];
                }
            }

            return _missionPanelForTutorial;
        }

        #endregion

        /// <summary>
        /// Re-targets the highlight for the selected panel using the current repeat-tap index; does
        /// nothing until a panel has been tapped.
        /// </summary>
        public void ReconfigureSelectedMissionHighlight()
        {
            if (_prevSelectedMissionPanel != null)
            {
                MissionHighlightInfo highlightInfo =
                    MissionHighlightHelper.GetHighlightInfo(_prevSelectedMissionPanel.Mission, _subsequentTapIndex);

                // Level nodes use the shared LEVEL_NODE_SCALE and building nodes a fixed 1.7
                // scale; both are drawn as circles around the node's screen rect.
                if (highlightInfo.highlightType == HighlightMissionNodeCommand.HighlightType.Level)
                {
                    var rect = _cityEngine.ScreenRectOfLevelNode(highlightInfo.focusPath);
                    GetHightlightPanel().Configure(
                        rect,
                        HighlightConstants.LEVEL_NODE_SCALE,
                        HighlightShape.Circle);
                }
                else
                {
                    var rect = _cityEngine.ScreenRectOfBuildingNode(highlightInfo.focusPath);
                    GetHightlightPanel().Configure(
                        rect,
                        1.7f,
                        HighlightShape.Circle);
                }
            }
        }

        /// <summary>
        /// Only when the adWheelInstantMission flag is on, moves the ad-wheel panel first in the
        /// container's hierarchy. _missionPanelList keeps its order, so the tutorial fallback to
        /// the first panel is not affected.
        /// </summary>
        public void PutAdWheelMissionOnTop()
        {
            if (_featureFlags.adWheelInstantMission)
            {
                MissionPanelBehaviour adWheelPanel = _missionPanelList.Find(p => p.Mission.type == Mission.Type.SpinAdWheel);
                // Unity's bool conversion is false for a null or destroyed panel, so nothing moves
                // when no ad-wheel mission exists.
                if (adWheelPanel)
                {
                    adWheelPanel.transform.SetAsFirstSibling();
                }
            }
        }

        //========================================
        // BaseMapUITabContent Methods
        //========================================
        #region BaseMapUITabContent Methods

        protected override void Configure()
        {
            SetupHeader();
            SetupRecommendedMissions(_missionsModel.recommendedMissions);
            SetupCityBadges();
        }

        #endregion

        //========================================
        // Private Methods
        //========================================
        #region Private Methods

        private void SetupHeader()
        {
            // The startup variant of the tab shows a welcome-back header instead of the normal
            // missions header.
            headerLabel.text = IsStartupTab
                ? L.Format(LocaKeys.CITY_mission_completionist_welcome_back)
                : L.Format(LocaKeys.CITY_missions_panel_header);
            subtitleLabel.text = GetCityName(_cityModel.GetCityIndex());
        }

        private void SetupRecommendedMissions(List<Mission> recommendedMissions)
        {
            // Read once and passed to every panel, so all panels built in this pass share the same
            // at-monument state.
            bool atMonument = _missionsModel.playerProgressionState.type == PlayerProgressionState.Type.AtMonument;
            foreach (Mission mission in recommendedMissions)
            {
                MissionPanelBehaviour panel = GameObject.Instantiate(missionPanelPrefab, missionPanelContainer);
                // Each panel receives this object as its data source, which is why the Get*
                // lookups at the bottom are public interface members.
                panel.Configure(mission, atMonument, this, _dateTimeService, true);
                // All panels share one tap handler, which receives the tapped panel itself.
                panel.missionTappedSignal.AddListener(HandleMissionTapped);
                _missionPanelList.Add(panel);
            }

            // Runs after the loop, so the template is deactivated whether or not any panel was
            // spawned, including when the recommended list is empty.
            missionPanelPrefab.gameObject.SetActive(false);
        }

        private void SetupCityBadges()
        {
            cityBadgesPanel.gameObject.SetActive(true);
            // Gets the city's badge collection, the saved mission progress of the current city,
            // and the localized city name.
            cityBadgesPanel.Configure(_missionsModel.cityBadgeCollection, _userDataModel.GetProgress().GetCurrentCityProgress().GetMissionsProgress(), GetCityName(_cityModel.GetCityIndex()));
            cityBadgesPanel.unclaimedBadgeRewardTappedSignal.AddListener(HandleUnclaimedBadgeRewardTapped);
            cityBadgesPanel.badgeWithoutRewardTappedSignal.AddListener(HandleBadgeWithoutRewardTapped);
            _commandFactory.Get<UpdateCityBadgesLastSeenCommand>().Execute();
        }

        /// <summary>
        /// Handles taps from every spawned panel. Example: tapping A three times gives tap indices
        /// 0, 1 and 2; tapping B next selects B, sets A back to Normal and resets the index to 0.
        /// </summary>
        private void HandleMissionTapped(MissionPanelBehaviour missionPanel)
        {
            AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK,
                                         pitch: UnityEngine.Random.Range( 0.8f, 1f ) );

            cityBadgesPanel.HideTooltip();
            // Must be read before the field is cleared below. Later taps on the same panel do not
            // show the hand again unless GetMissionPanelForTutorial picks it again.
            bool showTutorialHandInHighlight = missionPanel == _missionPanelForTutorial;
            _missionPanelForTutorial = null;

            if (missionPanel != _prevSelectedMissionPanel)
            {
                _subsequentTapIndex = 0;

                missionPanel.SetSelectionState(MissionPanelBehaviour.SelectionState.Selected);
                if (_prevSelectedMissionPanel != null)
                {
                    _prevSelectedMissionPanel.SetSelectionState(MissionPanelBehaviour.SelectionState.Normal);
                }

                _prevSelectedMissionPanel = missionPanel;
            }
            else
            {
                ++_subsequentTapIndex;
            }

            // Started on this component, so Unity stops it if this object is disabled or
            // destroyed.
            StartCoroutine(
                HandleMissionPanelSelectedRoutine(
                    missionPanel.Mission, showTutorialHandInHighlight
                )
            );
        }

        private void HandleUnclaimedBadgeRewardTapped(CityBadge badge)
        {
            // The reward dialog opens only when claiming returns a reward; a null result ends the
            // tap with nothing shown.
            var reward =  _commandFactory.Get<ClaimCityBadgeRewardCommand>().Execute(badge);
            if (reward != null)
            {
                _commandFactory.Get<ShowModalDialogCommand<CityBadgeRewardsDialogRoot>>().ExecuteAsync(
                    root =>
                    {
                        root.Configure(badge.type, reward);
                    });
            }
        }

        private void HandleBadgeWithoutRewardTapped(CityBadge badge)
        {
            // Badges without a reward only record a tap_badge tracking event.
            _commandFactory.Get<TrackCityBadgeCommand>().Execute("tap_badge", new TrackCityBadgeCommand.Data() {badge = badge});
        }

        /// <summary>
        /// Hides any tutorial hand, then lets HandleMissionPanelSelectedCommand act on the mission
        /// with the current tap index and the shared highlight panel. Afterwards it either closes
        /// the missions content or, when asked, shows the hand again.
        /// </summary>
        private IEnumerator HandleMissionPanelSelectedRoutine(Mission mission, bool showTutorialHandInHighlight)
        {
            GetHighlightHandPanel().Hide();

            var handlePanelSelected = _commandFactory.Get<HandleMissionPanelSelectedCommand>();
            var highlightPanel = _contentHolder.GetHightlightPanel();
            // Waits for the command to finish, because its ShouldCloseMissionsPanel result is read
            // right after.
            yield return handlePanelSelected.ExecuteAsync(
                mission,
                _subsequentTapIndex,
                highlightPanel);

            if (handlePanelSelected.ShouldCloseMissionsPanel)
            {
                _contentHolder.CloseContent();
            }
            else if (showTutorialHandInHighlight)
            {
                GetHighlightHandPanel().Show(new Vector2(0.5f, 0.4f), 0);
            }
        }

        /// <summary>
        /// Precondition: a panel must have been tapped, since _prevSelectedMissionPanel is used
        /// without a null check.
        /// </summary>
        private IEnumerator BackgroundHighlightSelectedRoutine()
        {
            Mission mission = _prevSelectedMissionPanel.Mission;
            // Most missions close the tab and reset the highlight before the command runs.
            // CollectFromFactories keeps the tab open so that its panel can be refreshed
            // afterwards.
            if (mission.type != Mission.Type.CollectFromFactories) {
                _contentHolder.CloseContent();
                _contentHolder.GetHightlightPanel().Reset();
            }

            yield return _commandFactory.Get<HandleMissionHighlightSelectedCommand>().ExecuteAsync(
                mission,
                _subsequentTapIndex);

            if (mission.type == Mission.Type.CollectFromFactories)
            {
                // Looks up the model's current CollectFromFactories mission again after the
                // command. If one is still recommended, the same panel is reconfigured and
                // reselected; otherwise the panel is destroyed and the selection state is reset.
                Mission collectMission = _missionsModel.recommendedMissions.Find(m => m.type == Mission.Type.CollectFromFactories);
                if (collectMission != null)
                {
                    _prevSelectedMissionPanel.Configure(collectMission, false, this, _dateTimeService, true);
                    _prevSelectedMissionPanel.SetSelectionState(MissionPanelBehaviour.SelectionState.Selected);

                    // Runs the normal selection flow for the refreshed mission without the
                    // tutorial hand, keeping the current tap index.
                    yield return HandleMissionPanelSelectedRoutine(collectMission, false);
                }
                else
                {
                    // Clearing the selection and the index afterwards stops the highlight methods
                    // from reading a destroyed panel.
                    Object.Destroy(_prevSelectedMissionPanel.gameObject);
                    _prevSelectedMissionPanel = null;
                    _subsequentTapIndex = 0;

                    GetHightlightPanel().Reset();
                }
            }
        }
        #endregion

        /// <summary>
        /// Resolves the city's localization key from the world cities content by index and
        /// localizes it; the subtitle and the badge panel both use it.
        /// </summary>
        public string GetCityName(int city)
        {
            string locaKey = _contentService.GetWorldCities().GetCityContentForIndex(city).GetWorldCityConfig().cityLocaKey;
            return L.Format(locaKey);
        }

        public string GetLevelName(NodePath nodePath)
        {
            CityConfig cityConfig = _cityModel.GetCityConfig();
            // Returns the level node's number text, derived from the node path and the current
            // city config.
            return LevelNodeNameHelper.GetNumber(nodePath, cityConfig);
        }

        public string GetNonFactoryBuildingName(NodePath nodePath)
        {
            return LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);
        }

        public List<Resource.Type> GetFactoryResourceOptions(NodePath nodePath)
        {
            FactoryNodeConfig factoryConfig = _cityModel.GetCityConfig().GetFactoryNodeConfig(nodePath);
            // Copies resourceOptions into a new list, so callers can change the result without
            // altering the factory config.
            return new List<Resource.Type>(factoryConfig.resourceOptions);
        }

        public Sprite GetTimedEventIcon(TimedEvent timedEvent)
        {
            // Finds the event's basic theme description by event type and content id and returns
            // its square icon.
            TimedEventBasicThemeDescriptionConfig contentConfig = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
            return contentConfig.squareIcon;
        }

        public int GetFirstUnbuiltBlockerLevel()
        {
            // Reads the level of the first unbuilt blocker the city model finds.
            return _cityModel.FindFirstUnbuiltBlocker().level;
        }
    }
}
