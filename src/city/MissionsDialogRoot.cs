/*
 * Drives the missions overlay dialog: Configure builds one panel per recommended mission, applies
 * the ad-wheel reordering and the optional tutorial hand, fills the header and city badges, and
 * then tracks the open. Taps on mission panels update the shared selection state
 * (_prevSelectedMissionPanel and _subsequentTapIndex), which the selection command, the highlight
 * button routine and the screen-size handler all read to decide what to highlight. The dialog is
 * also the IMissionPanelDataSource handed to every panel, answering name, icon and resource
 * lookups from the injected models. Open, close, suspend and resume each animate a fade plus a
 * horizontal slide of missionsPanel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.application;
using Random = UnityEngine.Random;

namespace fenlevio.city {
    public class MissionsDialogRoot :
        AnimatedModalSceneRoot,
        IMissionPanelDataSource {
        [Inject]
        protected MissionsModel
            _missionsModel;

        [Inject]
        protected ContentService
            _contentService;

        [Inject]
        protected CommandFactory
            _commandFactory;

        [Inject]
        protected CityModel
            _cityModel;

        [Inject]
        protected UserDataModel
            _userDataModel;

        [Inject]
        protected ICityEngine
            _cityEngine;

        [Inject]
        protected FeatureFlags
            _featureFlags;

        [Inject]
        protected TimedEventsContentModel
            _timedEventsContentModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        public Button backButton;

        public Button emptySpaceButton;

        public Button highlightButton;

        public HighlightPanel highlightPanel;

        public TextMeshProUGUI headerLabel;

        public TextMeshProUGUI cityNameLabel;

        public MissionPanelBehaviour missionPanelPrefab;

        public RectTransform missionsPanel;

        public RectTransform missionPanelsContainer;

        public HighlightHandPanel missionsPanelTutorialHand;

        public HighlightHandPanel highlightPanelTutorialHand;

        public CityBadgesPanel cityBadgesPanel;

        /// <summary>
        /// Panels created by SetupRecommendedMissions, in the order of the recommended list; the
        /// tutorial and ad-wheel logic search this list.
        /// </summary>
        readonly List<MissionPanelBehaviour> _missionPanels = new List<MissionPanelBehaviour>();

        /// <summary>
        /// Panel currently in the Selected state, or null until the first tap; the highlight button
        /// and screen-size handling read its mission.
        /// </summary>
        MissionPanelBehaviour _prevSelectedMissionPanel;

        /// <summary>
        /// Counts repeated taps on the same panel: tapping A, A, A gives 0, 1, 2, and tapping B
        /// afterwards resets it to 0.
        /// </summary>
        int _subsequentTapIndex;

        /// <summary>
        /// Panel carrying the tutorial hand; it is cleared on the first tap of any panel, so the
        /// follow-up hand in the highlight appears at most once.
        /// </summary>
        MissionPanelBehaviour _missionPanelWithTutorialHand;

        public override void OnPostConstruct() {
            backButton.AddClickListener(HandleBackButtonPressed);
            emptySpaceButton.AddClickListener(HandleEmptySpaceButtonPressed);
            highlightButton.AddClickListener(HandleHighlightButtonPressed);
            // Paired with the RemoveListener in OnDestroy so the screen signal stops calling into
            // this dialog once it is destroyed.
            _screenService.ScreenSizeChangedSignal.AddListener(HandleScreenSizeChanged);
        }

        protected override void OnDestroy() {
            _screenService.ScreenSizeChangedSignal.RemoveListener(HandleScreenSizeChanged);
            base.OnDestroy();
        }

        public void Configure(List<Mission> recommendedMissions, bool isAutoOpen, bool isTutorial) {
            SetupHighlightPanel();
            SetupHeader(isAutoOpen);
            // Must run before SetupForRecommendedMissionsTutorial, which picks its target from the
            // panels created here.
            SetupRecommendedMissions(recommendedMissions, isAutoOpen);
            SetupCityBadges();
            if (isTutorial) {
                SetupForRecommendedMissionsTutorial();
            }

            _commandFactory.Get<TrackMissionsCommand>().Execute("open", null);

            // Runs the layout routine once at open; with nothing selected yet, it only resets the
            // highlight after a frame.
            HandleScreenSizeChanged();
        }

        void SetupHighlightPanel() {
            highlightPanel.Reset();
            highlightPanelTutorialHand.Hide();
        }

        void SetupHeader(bool isAutoOpen) {
            headerLabel.text = !isAutoOpen
                ? L.Format(LocaKeys.CITY_missions_panel_header)
                : L.Format(LocaKeys.CITY_mission_completionist_welcome_back);
            cityNameLabel.text = GetCityName(_cityModel.GetCityIndex());
        }

        void SetupRecommendedMissions(List<Mission> recommendedMissions, bool isAutoOpen) {
            missionsPanelTutorialHand.Hide();

            bool isAtMonument = _missionsModel.playerProgressionState.type ==
                PlayerProgressionState.Type.AtMonument;

            foreach (var mission in recommendedMissions) {
                var panel = Instantiate(missionPanelPrefab, missionPanelsContainer);
                panel.Configure(mission, isAtMonument, this, _dateTimeService, false);
                panel.missionTappedSignal.AddListener(HandleMissionTapped);
                _missionPanels.Add(panel);
            }

            // The panels are cloned before this, so deactivating the prefab reference does not
            // affect them.
            missionPanelPrefab.gameObject.SetActive(false);

            ConfigureForAdWheelInstantMissionDisplay(_missionPanels, isAutoOpen);
        }

        void ConfigureForAdWheelInstantMissionDisplay(
            List<MissionPanelBehaviour> missionPanels, bool isAutoOpen) {

            // Applies only when the dialog opened on its own and the feature flag is set. Example:
            // panels [Trade (ready), SpinAdWheel, BuildFactory (not ready)] become SpinAdWheel,
            // Trade, BuildFactory, with Trade hidden.
            if (isAutoOpen && _featureFlags.adWheelInstantMission) {
                var adWheelPanel = missionPanels.Find(p => p.Mission.type == Mission.Type.SpinAdWheel);
                // Uses Unity's object truth test, so a missing ad-wheel panel (Find returning
                // null) leaves every panel untouched.
                if (adWheelPanel) {
                    var adWheelWorldPanelTransform = adWheelPanel.transform;
                    adWheelWorldPanelTransform.SetAsFirstSibling();

                    for (int panelIndex = 0; panelIndex < missionPanels.Count; panelIndex++) {
                        var panel = missionPanels[panelIndex];

                        bool isDifferentPanelThanAdWheelPanel = panel != adWheelPanel;

                        // Only ready panels other than the ad-wheel one are hidden; panels that
                        // are not ready stay visible.
                        if (isDifferentPanelThanAdWheelPanel && ReadyMissionsHelper.IsReady(panel.Mission)) {
                            panel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        void SetupCityBadges() {
            cityBadgesPanel.gameObject.SetActive(true);
            cityBadgesPanel.Configure(
                _missionsModel.cityBadgeCollection,
                _userDataModel.GetProgress().GetCurrentCityProgress().GetMissionsProgress(),
                GetCityName(_cityModel.GetCityIndex())
            );
            cityBadgesPanel.unclaimedBadgeRewardTappedSignal.AddListener(HandleUnclaimedBadgeRewardTapped);
            cityBadgesPanel.badgeWithoutRewardTappedSignal.AddListener(HandleBadgeWithoutRewardTapped);

            // Updates the badges that have been seen in the _cityBadgeCollection
            // to avoid showing the new badge marker on the shop button.
            _commandFactory.Get<UpdateCityBadgesLastSeenCommand>().Execute();
        }

        /// <summary>
        /// Tutorial target priority: the first ready mission, then BuildFactory, Trade and
        /// BuildRestaurant, falling back to the first panel.
        /// </summary>
        void SetupForRecommendedMissionsTutorial() {
            if (_missionPanels.Count > 0) {
                // pick a mission to pre-highlight
                var builderPanel = _missionPanels.Find(panel => {
                    return ReadyMissionsHelper.IsReady(panel.Mission);
                });
                var factoryPanel = _missionPanels.Find(panel => {
                    return panel.Mission.type == Mission.Type.BuildFactory;
                });
                var tradePanel = _missionPanels.Find(panel => {
                    return panel.Mission.type == Mission.Type.Trade;
                });
                var restaurantPanel = _missionPanels.Find(panel => {
                    return panel.Mission.type == Mission.Type.BuildRestaurant;
                });
                if (builderPanel != null) {
                    _missionPanelWithTutorialHand = builderPanel;
                } else if (factoryPanel != null) {
                    _missionPanelWithTutorialHand = factoryPanel;
                } else if (tradePanel != null) {
                    _missionPanelWithTutorialHand = tradePanel;
                } else if (restaurantPanel != null) {
                    _missionPanelWithTutorialHand = restaurantPanel;
                } else {
                    _missionPanelWithTutorialHand = _missionPanels[0];
                }

                var missionsPanelTutorialHandTransform = _missionPanelWithTutorialHand.transform as RectTransform;

                // attach tutorial hand to chosen mission
                missionsPanelTutorialHand.transform.SetParent(missionsPanelTutorialHandTransform, false);
                missionsPanelTutorialHand.highlightContainer = missionsPanelTutorialHandTransform;

                StartCoroutine(ShowHighlightHandPanelAfterDelay());
            } else {
                SBDebug.LogError("ConfigureForRecommendedMissionsTutorial failed, no mission to highlight");
            }
        }

        IEnumerator ShowHighlightHandPanelAfterDelay() {
            // Input stays locked during the one-frame wait so the player cannot tap before the
            // hand appears.
            var blockTocken = _blockInputEngine.LockInput("ShowHighlightHandPanelAfterDelay 1 frame waiting");
            yield return null;
            // It is necessary to skip a frame before showing the HightlightHandPanel because HightlightHandPanel.Show()
            // requests highlightContainer.rect which can be null in the same frame the mission list is re-generated.
            _blockInputEngine.UnlockInput(blockTocken);
            missionsPanelTutorialHand.Show(new Vector2(0.5f, 0.5f), 42f);
        }

        void HandleMissionTapped(MissionPanelBehaviour missionPanel) {
            AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK, false, 0, Random.Range(0.8f, 1));
            cityBadgesPanel.HideTooltip();
            missionsPanelTutorialHand.Hide();
            highlightPanelTutorialHand.Hide();

            // Read before the field is cleared, because any tap ends the tutorial target.
            bool showTutorialHandInHighlight = missionPanel == _missionPanelWithTutorialHand;
            _missionPanelWithTutorialHand = null;

            if (missionPanel != _prevSelectedMissionPanel) {
                _subsequentTapIndex = 0;

                missionPanel.SetSelectionState(MissionPanelBehaviour.SelectionState.Selected);

                if (_prevSelectedMissionPanel != null) {
                    _prevSelectedMissionPanel.SetSelectionState(MissionPanelBehaviour.SelectionState.Normal);
                }

                _prevSelectedMissionPanel = missionPanel;
            } else {
                _subsequentTapIndex++;
            }

            // The coroutine runs synchronously up to its first yield, so the command receives the
            // tap index as it stands right after this update.
            StartCoroutine(HandleMissionPanelSelectedRoutine(missionPanel.Mission, showTutorialHandInHighlight));
        }

        IEnumerator HandleMissionPanelSelectedRoutine(Mission mission, bool showTutorialHandInHighlight) {
            var handlePanelSelected = _commandFactory.Get<HandleMissionPanelSelectedCommand>();
            // The command both performs the selection action and decides, through
            // ShouldCloseMissionsPanel, whether the dialog should close afterwards.
            yield return handlePanelSelected.ExecuteAsync(mission, _subsequentTapIndex, highlightPanel);
            if (handlePanelSelected.ShouldCloseMissionsPanel) {
                Dismiss();
            } else if (showTutorialHandInHighlight) {
                highlightPanelTutorialHand.Show(new Vector2(0.5f, 0.4f), 0f);
            }
        }

        void HandleUnclaimedBadgeRewardTapped(CityBadge badge) {
            var reward = _commandFactory.Get<ClaimCityBadgeRewardCommand>().Execute(badge);
            // A null reward means nothing was claimed, so no dialog is shown and this dialog stays
            // as it is.
            if (reward != null) {
                // The reward dialog is requested without waiting for it, and DismissOnResume
                // follows immediately.
                _commandFactory.Get<ShowModalDialogCommand<CityBadgeRewardsDialogRoot>>()
                    .ExecuteAsync(root => root.Configure(badge.type, reward), null);
                DismissOnResume();
            }
        }

        void HandleBadgeWithoutRewardTapped(CityBadge badge) {
            _commandFactory.Get<TrackCityBadgeCommand>().Execute("tap_badge", new TrackCityBadgeCommand.Data {
                badge = badge
            });
        }

        /// <summary>
        /// Treats the back input like the back and empty-space buttons and returns true after
        /// dismissing.
        /// </summary>
        protected override bool HandleBackButton() {
            Dismiss();
            return true;
        }

        void HandleBackButtonPressed() {
            Dismiss();
        }

        void HandleEmptySpaceButtonPressed() {
            Dismiss();
        }

        void HandleHighlightButtonPressed() {
            StartCoroutine(HandleHighlightButtonPressedRoutine());
        }

        IEnumerator HandleHighlightButtonPressedRoutine() {
            // Assumes a mission panel has already been selected, since it reads the mission from
            // _prevSelectedMissionPanel.
            var mission = _prevSelectedMissionPanel.Mission;

            // CollectFromFactories waits for the suspend animation, runs the command, and only
            // then dismisses; every other type calls DismissOnResume before running the command.
            bool useSuspendInsteadOfDismissOnResume = mission.type == Mission.Type.CollectFromFactories;
            if (useSuspendInsteadOfDismissOnResume) {
                yield return Suspend();
            } else {
                DismissOnResume();
            }

            // Clears the current highlight before the command takes over highlighting of the
            // selected mission.
            highlightPanel.Reset();
            yield return _commandFactory.Get<HandleMissionHighlightSelectedCommand>().ExecuteAsync(mission, _subsequentTapIndex);
            if (useSuspendInsteadOfDismissOnResume) {
                Dismiss();
            }
        }

        void HandleScreenSizeChanged() {
            StartCoroutine(HandleScreenTurnedRoutine());
        }

        IEnumerator HandleScreenTurnedRoutine() {
            // Wait a frame to make sure the RTs of the missionscell are properly layed out.
            yield return null;

            // Reset first, so after a resize either a fresh highlight is built or none remains
            // when nothing is selected.
            highlightPanel.Reset();

            if (_prevSelectedMissionPanel != null) {
                // Uses the same mission and tap index as the last selection, so the highlight
                // returns to the same target after the layout change.
                var highlightInfo = MissionHighlightHelper.GetHighlightInfo(_prevSelectedMissionPanel.Mission, _subsequentTapIndex);

                if (highlightInfo.highlightType == HighlightMissionNodeCommand.HighlightType.Level) {
                    Rect rect = _cityEngine.ScreenRectOfLevelNode(highlightInfo.focusPath);
                    highlightPanel.Configure(rect, HighlightConstants.LEVEL_NODE_SCALE, HighlightShape.Circle);
                } else {
                    Rect rect = _cityEngine.ScreenRectOfBuildingNode(highlightInfo.focusPath);
                    // Building nodes use a fixed 1.7 scale, whereas level nodes use
                    // HighlightConstants.LEVEL_NODE_SCALE.
                    highlightPanel.Configure(rect, 1.7f, HighlightShape.Circle);
                }
            }
        }

        public string GetCityName(int city) {
            string locaKey = _contentService.GetWorldCities().GetCityContentForIndex(city)
                .GetWorldCityConfig().cityLocaKey;

            return L.Format(locaKey);
        }

        public string GetLevelName(NodePath nodePath) {
            var cityConfig = _cityModel.GetCityConfig();
            return LevelNodeNameHelper.GetNumber(nodePath, cityConfig);
        }

        public string GetNonFactoryBuildingName(NodePath nodePath) {
            return LocalizationHelpers.GetNonFactoryBuildingName(_cityModel, nodePath);
        }

        public List<Resource.Type> GetFactoryResourceOptions(NodePath nodePath) {
            var config = _cityModel.GetCityConfig().GetFactoryNodeConfig(nodePath);

            // Copies the configured options into a new list, so callers can change the result
            // without touching the node config.
            var options = new List<Resource.Type>(config.resourceOptions);

            return options;
        }

        public Sprite GetTimedEventIcon(TimedEvent timedEvent) {
            return _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId).squareIcon;
        }

        public int GetFirstUnbuiltBlockerLevel() {
            return _cityModel.FindFirstUnbuiltBlocker().level;
        }

        /// <summary>
        /// Fades in from 0 and slides in from x = 1500 to the panel's current position over 0.3 s,
        /// playing the open sound at the start.
        /// </summary>
        protected override Sequence CreateOpenSequence() {
            var dur = 0.3f;
            return TweenFactory
                .UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, dur).From())
                .Insert(0, missionsPanel.DOLocalMoveX(1500, dur).From())
                .InsertCallback(
                    0,
                    () => { AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN); }
                );
        }

        /// <summary>
        /// The slide-out takes 0.2 s, so the panel is off-screen before the 0.3 s fade ends.
        /// </summary>
        protected override Sequence CreateCloseSequence() {
            var dur = 0.3f;
            return TweenFactory
                .UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, dur))
                .Insert(0, missionsPanel.DOLocalMoveX(1500, 0.2f));
        }

        /// <summary>
        /// Interaction is disabled at time 0, before the 0.1 s fade and the 0.08 s slide (0.1 ×
        /// 0.8) complete.
        /// </summary>
        protected override Sequence CreateSuspendSequence() {
            var dur = 0.1f;
            return TweenFactory
                .UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(0, canvasGroup.DOFade(0, dur))
                .Insert(0, missionsPanel.DOLocalMoveX(1500, dur * 0.8f))
                .InsertCallback(0, () => {
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                });
        }

        /// <summary>
        /// After a 0.05 s delay it fades in and slides back to x = 0 over 0.1 s, re-enabling
        /// interaction at 0.15 s, once both animations finish.
        /// </summary>
        protected override Sequence CreateResumeSequence() {
            float delay = 0.05f;
            return TweenFactory
                .UISequence()
                .SetRecyclable()
                .SetAutoKill()
                .Insert(delay, canvasGroup.DOFade(1, 0.1f))
                .Insert(delay, missionsPanel.DOLocalMoveX(0, 0.1f))
                .InsertCallback(delay + 0.1f, () => {
                    canvasGroup.interactable = true;
                    canvasGroup.blocksRaycasts = true;
                });
        }
    }
}
