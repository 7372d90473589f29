/*
 * Drives the start-level dialog for a city level node. It focuses the camera on the node, fills
 * the dialog data from the city model and configs, shows the modal dialog and acts on the user's
 * choice. ExecuteAsync stores the request in fields and starts Run, whose loop repeats while a
 * slide action has picked a neighbouring node. ShowStartLevelDialogRoutine reads and writes the
 * same fields: current, next and previous node, level config and appearance mode. Starting a level
 * builds gameplay parameters, tries to spend a life and dispatches the gameplay load signal.
 * Funnel tracking fires only for the node and tier ids listed in the two static tables.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Alsanor;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.city {
    /// <summary>
    /// This command handles the start level dialog, as well as the transition between different level dialogs
    /// Beware: Calling execute twice with different parameters will result in undefined behaviour
    /// </summary>
    public class HandleLevelSelectedCommand : BaseAsyncCommand {

        [Inject]
        protected CityModel _cityModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ApplicationSignals _applicationSignals;
        [Inject]
        protected ICityEngine _cityEngine;

        private NodePath _currentNodePath;
        private NodePath _nextNodePath;
        private NodePath _previousNodePath;
        private LevelNodeConfig _currentLevelNodeConfig;
        private bool _isNewNodeSelected;
        private CityStartLevelImprovedDialogRoot.AppearanceMode _appearanceMode;
        private StartLevelDialogHighlightData _highlightData;
        private ShowMeButtonFlowTrackingData _showMeButtonFlowTrackingData;
        private string _missionId;

        public HandleLevelSelectedCommand() {
        }

        /// <summary>
        /// Run and the dialog routine take no request parameters and read these fields instead, so
        /// the arguments are stored first. The returned coroutine completes when Run's loop ends.
        /// </summary>
        public Coroutine ExecuteAsync(NodePath nodePath, StartLevelDialogHighlightData highlightData = default(StartLevelDialogHighlightData), ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData = null, string missionId = null) {
            SBDebug.AddBreadcrumb("HandleLevelSelected " + nodePath);
            _highlightData = highlightData;
            _currentNodePath = nodePath;
            _showMeButtonFlowTrackingData = showMeButtonFlowTrackingData;
            _missionId = missionId;
            return StartCoroutine(Run());
        }

        private IEnumerator Run(bool playWithSound = true) {
            // The flag is cleared at the top of each pass, and only the slide actions in
            // ShowStartLevelDialogRoutine set it again. The loop therefore runs once per node
            // shown and ends after Start or any other action.
            _isNewNodeSelected = true;
            while (_isNewNodeSelected) {
                _isNewNodeSelected = false;

                // A locked node is only logged, and the dialog is still shown for it.
                if (!_cityModel.IsLevelUnlocked(_currentNodePath)) {
                    SBDebug.LogWarning("Locked level node was selected", _currentNodePath.ToString());
                }

                NodePath nextNodePath = _cityModel.GetNextLevelNode(_currentNodePath);
                // A neighbour is kept only when it is valid and unlocked; otherwise a fresh
                // NodePath is stored. IsValid on these fields later sets hasNextLevel and
                // hasPreviousLevel for the dialog.
                if (nextNodePath.IsValid() && _cityModel.IsLevelUnlocked(nextNodePath)) {
                    _nextNodePath = nextNodePath;
                } else {
                    _nextNodePath = new NodePath();
                }
                NodePath previousNodePath = _cityModel.GetPreviousLevelNode(_currentNodePath);
                if (previousNodePath.IsValid() && _cityModel.IsLevelUnlocked(previousNodePath)) {
                    _previousNodePath = previousNodePath;
                } else {
                    _previousNodePath = new NodePath();
                }

                CityConfig cityConfig = _cityModel.GetCityConfig();
                _currentLevelNodeConfig = cityConfig.GetLevelNodeConfig(_currentNodePath);

                // Without a level config for the node there is nothing to show, so the whole
                // routine ends, including any slide loop.
                if (_currentLevelNodeConfig == null) {
                    yield break;
                }

                _commandFactory.Get<RefreshVideoAdsIfOutOfLivesCommand>().Execute();
                _cityEngine.FocusOnLevelNode(_currentNodePath, 0.3f, Vector3.zero);
                // Waits for the dialog routine to finish, so a slide chosen there is seen by the
                // while condition.
                yield return _coroutineRunner.StartRoutine(ShowStartLevelDialogRoutine(playWithSound));
            }
        }

        private IEnumerator ShowStartLevelDialogRoutine(bool playWithSound) {

            if (playWithSound) {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.SMALL_BUTTON_CLICK);
            }

            CityStartLevelImprovedDialogRoot.Data dialogData = new CityStartLevelImprovedDialogRoot.Data();
            dialogData.nodePath = _currentNodePath;
            int currentTier = _cityModel.GetCurrentTier(_currentNodePath);
            dialogData.currentTier = currentTier;
            dialogData.areAllTiersBeaten = _cityModel.GetIfAllTiersAreBeaten(_currentNodePath);
            dialogData.buildersPresence = new Dictionary<int, BuilderTierConfig>();
            dialogData.appearanceMode = _appearanceMode;
            dialogData.hasNextLevel = _nextNodePath.IsValid();
            dialogData.hasPreviousLevel = _previousNodePath.IsValid();
            dialogData.highlightData = _highlightData;

            // Collects uncollected builders per tier, keyed by the 1-based tier number, and leaves
            // out tiers with no builder or a builder of type None. For example, three tiers with a
            // builder only at tier 2 give a single entry under key 2.
            for (int i = 1; i <= _currentLevelNodeConfig.tiers.Count; ++i)
            {
                TierPath tierPath = new TierPath(_currentNodePath, i);
                BuilderTierConfig builderTierConfig = _cityModel.GetUncollectedBuilderAtTier(tierPath);
                if (builderTierConfig != null && builderTierConfig.type != BuildingType.None)
                {
                    dialogData.buildersPresence[i] = builderTierConfig;
                }
            }

            List<LevelTierRewards> oneTimeRewards = _configService.GetConfig<BalancingGeneralConfig>().GetAllRewards();
            dialogData.oneTimeRewards = oneTimeRewards;

            TierPath currentTierPath = new TierPath(_currentNodePath, currentTier);
            dialogData.objective = GetObjectiveType(currentTierPath);
            List<Resource.Type> resourceRewardTypes = _cityModel.GetResourceRewardTypes(currentTierPath);
            dialogData.resourceRewardTypes = resourceRewardTypes;
            dialogData.areTiersUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.TIERS);
            // Tiers are 1-based while the list is 0-based, so tier 1 reads tiers[0].
            dialogData.currentTierPowerUpType = _currentLevelNodeConfig.tiers[currentTier-1].powerUpType;

            // Selection funnel tracking fires only while the node is on its first tier.
            if(dialogData.currentTier == 1)
                TrackFunnelLevelSelected(_currentNodePath);

            var showDialogCommand = _commandFactory.Get<ShowModalDialogCommand<CityStartLevelImprovedDialogRoot, CityStartLevelImprovedDialogRoot.UserAction>>();
            yield return showDialogCommand.ExecuteAsync(delegate (CityStartLevelImprovedDialogRoot root) {
                root.Configure(dialogData);
            });

            var userAction = showDialogCommand.UserAction;

            if (userAction == CityStartLevelImprovedDialogRoot.UserAction.Start) {

                TierPath tierPathStarted = new TierPath(_currentNodePath, dialogData.currentTier);
                // While the TIERS feature is locked, play starts tier 1 whatever currentTier is.
                // For example, currentTier 3 becomes tier 1, and the tap-play funnel then looks up
                // the id ending in -1.
                if (!_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.TIERS)) {
                    tierPathStarted.tier = 1;
                }
                TrackFunnelTapPlay(tierPathStarted);

                // When show-me tracking data is present, it supplies both the uuid and the mission
                // id, and it overrides the missionId passed to ExecuteAsync.
                string uuid = _showMeButtonFlowTrackingData == null ? null :_showMeButtonFlowTrackingData.uuid;
                string missionId = _showMeButtonFlowTrackingData == null ? _missionId : _showMeButtonFlowTrackingData.MissionId;
                var gameplayStartParameters =
                    _commandFactory.Get<CreateGameplayParametersCommand>().Execute(tierPathStarted, uuid, missionId);

                var trySpendingLifeCommand = _commandFactory.Get<TrySpendingLifeCommand>();
                yield return trySpendingLifeCommand.ExecuteAsync(gameplayStartParameters, false, "start_level");

                // The life must be spent before the gameplay load signal is sent. Otherwise Run is
                // started again without the click sound, so the dialog for the same node
                // reappears.
                if (trySpendingLifeCommand.WasSuccessful) {
                    _applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
                } else {
                    StartCoroutine(Run(false));
                }
            }
            else if(userAction == CityStartLevelImprovedDialogRoot.UserAction.SlideToNext){
                // Moves the current node to the stored next neighbour and raises the flag, so
                // Run's loop shows that node next, sliding in from the right.
                _currentNodePath = _nextNodePath;
                _isNewNodeSelected = true;
                _appearanceMode = CityStartLevelImprovedDialogRoot.AppearanceMode.SlideInFromRight;
            }
            else if(userAction == CityStartLevelImprovedDialogRoot.UserAction.SlideToPrevious){
                // Same as the next-level slide, but uses the previous neighbour and slides in from
                // the left.
                _currentNodePath = _previousNodePath;
                _isNewNodeSelected = true;
                _appearanceMode = CityStartLevelImprovedDialogRoot.AppearanceMode.SlideInFromLeft;
            }

        }

        /// <summary>
        /// Calls to this method are compiled only when the SPIRIT_BUBBLES_CI symbol is defined. A
        /// name in JSON format is replaced with a readable placeholder.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_GetLevelToLaunchName(ref string name, TierPath tierPath) {
            name = GetLevelName(tierPath, false);
            if (name.StartsWith("!!!JSON2:")) {
                name = "name is in json format (probably overriden)";
            }
        }

        /// <summary>
        /// The objective type comes from the level name with JSON-format overrides excluded, so
        /// such an override leaves the config's level definition name in use here.
        /// </summary>
        private ObjectiveType GetObjectiveType(TierPath tierPath) {
            string levelName = GetLevelName(tierPath, true);
            return ObjectiveTypeHelper.GetObjectiveTypeByLevelName(levelName);
        }

        /// <summary>
        /// Starts from the tier's level definition name in the node config. It replaces that name
        /// with the content override for the tier path only when the override exists and is
        /// enabled. When excludeJsonFormatOverride is true, overrides that start with the JSON2
        /// prefix are ignored.
        /// </summary>
        private string GetLevelName(TierPath tierPath, bool excludeJsonFormatOverride) {
            string levelName = _currentLevelNodeConfig.tiers[tierPath.tier - 1].levelDefinitionName;

            ContentOverridesConfig contentOverridesConfig = _configService.GetConfig<ContentOverridesConfig>();
            LevelTierOverrides tierOverrides = contentOverridesConfig.GetLevelTierOverridesAtPath(tierPath);
            if (tierOverrides != null && tierOverrides.levelName != null) {
                string levelNameOverride = tierOverrides.levelName.value;
                if (tierOverrides.levelName.isEnabled) {
                    if (!excludeJsonFormatOverride || !levelNameOverride.StartsWith("!!!JSON2:")) {
                        levelName = levelNameOverride;
                    }
                }
            }
            return levelName;
        }

        /// <summary>
        /// Keys are compared ordinally against NodePath.ToString(). A node whose string form is
        /// 001-001-002 tracks level2_tapped, and any unlisted node tracks nothing.
        /// </summary>
        private static readonly Dictionary<string, FunnelStep> NODE_PATH_TO_FUNNEL_STEP_SELECTED = new Dictionary<string, FunnelStep>(System.StringComparer.Ordinal)
        {
            { "001-001-001", FunnelStep.level1_tapped_level},
            { "001-001-002", FunnelStep.level2_tapped },
            { "001-001-003", FunnelStep.level3_tapped }
        };

        /// <summary>
        /// Uses the same lookup against TierPath.ToString(), whose keys add the tier number, so
        /// only the listed node and tier pairs are tracked.
        /// </summary>
        private static readonly Dictionary<string, FunnelStep> TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY = new Dictionary<string, FunnelStep>(System.StringComparer.Ordinal)
        {
            { "001-001-001-1", FunnelStep.level1_tapped_play},
            { "001-001-002-1", FunnelStep.level2_tapped_play},
            { "001-001-003-1", FunnelStep.level3_tapped_play},
            { "001-001-004-1", FunnelStep.level4_tapped_play },
            { "001-001-005-1", FunnelStep.level5_tapped_play },
            { "001-001-006-1", FunnelStep.level6_tapped_play },
            { "001-001-006-2", FunnelStep.level6_2_tapped_play },
            { "001-001-007-1", FunnelStep.level7_tapped_play },
            { "001-001-008-1", FunnelStep.level8_tapped_play },
            { "001-001-009-1", FunnelStep.level9_tapped_play },
            { "001-001-010-1", FunnelStep.level10_tapped_play },
            { "001-001-011-1", FunnelStep.level11_tapped_play },
            { "001-001-012-1", FunnelStep.level12_tapped_play }
        };

        private void TrackFunnelLevelSelected(NodePath nodePath)
        {
            string nodeId = nodePath.ToString();
            // Ids missing from the table are skipped without tracking.
            if (NODE_PATH_TO_FUNNEL_STEP_SELECTED.ContainsKey(nodeId))
            {
                FunnelStep funnelStep = NODE_PATH_TO_FUNNEL_STEP_SELECTED[nodeId];
                _commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
            }
        }

        private void TrackFunnelTapPlay(TierPath tierPath)
        {
            string tierId = tierPath.ToString();
            if (TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY.ContainsKey(tierId))
            {
                FunnelStep funnelStep = TIER_PATH_TO_FUNNEL_STEP_TAP_PLAY[tierId];
                _commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
            }
        }
    }
}
