/*
 * Handles a tap on the central play button. It asks CalculateCurrentCentralPlayButtonActionCommand
 * for the current action, reports its type to tracking, and then takes one of three paths:
 * GoToNextCity dispatches the world hub load signal, BuildNextBuilding focuses the camera on the
 * node and opens the monument or roadblock selection, and any other type opens a recommended
 * level. For that last path, the level command is chosen from the player's progress on the node
 * and from the daily challenge state. Run yields on the nested async commands, so the command
 * completes only when the chosen flow has completed.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// Executes the CentralPlayButtonAction chosen by CalculateCurrentCentralPlayButtonActionCommand.
    /// </summary>
    public class CentralPlayButtonActionCommand : AsyncCommand
    {
        [Inject] protected CityModel _cityModel;
        [Inject] protected ContentService _contentService;
        [Inject] protected ApplicationSignals _applicationSignals;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        protected override IEnumerator Run()
        {
            // The action is computed each time the command runs, so it matches the model state at
            // that moment and not the state when the button was last drawn.
            CentralPlayButtonAction action = _commandFactory.Get<CalculateCurrentCentralPlayButtonActionCommand>().Execute();

            // track
            _commandFactory.Get<TrackCentralPlayButtonTapCommand>().Execute(action.actionType);

            // JumpToCity is not yielded, so Run finishes as soon as the load signal has been
            // dispatched.
            if (action.actionType == CentralPlayButtonActionType.GoToNextCity)
            {
                JumpToCity();
            }
            else
            {
                if (action.actionType == CentralPlayButtonActionType.BuildNextBuilding)
                {
                    yield return BuildMonumentOrRoadblock(action.nodePath);
                }
                else
                {
                    yield return OpenLevel(action.nodePath);
                }
            }
        }

        private void JumpToCity()
        {
            WorldHubStartParameter param = new WorldHubStartParameter(WorldHubStartParameter.Type.None, -1);
            _applicationSignals.loadWorldHubSignal.Dispatch(param);
        }

        private IEnumerator BuildMonumentOrRoadblock(NodePath buildingNodePath)
        {
            // Both configs are looked up, and the monument branch is checked first, so a path with
            // both kinds of config is treated as a monument.
            MonumentNodeConfig monumentConfig = _cityModel.GetCityConfig().GetMonumentNodeConfig(buildingNodePath);
            RoadblockNodeConfig roadblockConfig = _cityModel.GetCityConfig().GetRoadblockNodeConfig(buildingNodePath);

            if (monumentConfig != null)
            {
                // typecast to float as otherwise the compiler will assume the params for the generic call intead of the default parameter 
                yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(buildingNodePath, 0.7f);
                // Selection waits for the focus command to complete, so the monument selection
                // opens only after the camera step has finished.
                yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(buildingNodePath);
            }
            else if (roadblockConfig != null)
            {
                // typecast to float as otherwise the compiler will assume the params for the generic call intead of the default parameter 
                yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(buildingNodePath, 0.7f);
                // Same order as the monument branch: focus first, then roadblock selection.
                yield return _commandFactory.Get<SelectRoadblockCommand>().ExecuteAsync(buildingNodePath);
            }
            else
            {
                // this should never happen, but still play it safe
                SBDebug.LogWarning("Invalid node path for buidling", $"No monument or roadblock config found at {buildingNodePath}");
            }
        }

        /// <summary>
        /// The order of the checks decides the flow. A node with level progress, no building
        /// progress and a monument config opens the missing-resources flow with the monument's
        /// build price types. The same case with a roadblock config opens the missing-builders
        /// flow. A node with no level progress opens the reach-next-building flow. Any other node
        /// tries the daily challenge first and falls back to mastering the city.
        /// </summary>
        private IEnumerator OpenLevel(NodePath currentNodePath)
        {
            // Configs here come from _contentService, while BuildMonumentOrRoadblock reads them
            // from _cityModel.
            CityConfig cityConfig = _contentService.GetCurrentCityConfig();
            MonumentNodeConfig monumentConfig = cityConfig.GetMonumentNodeConfig(currentNodePath);
            RoadblockNodeConfig roadblockConfig = cityConfig.GetRoadblockNodeConfig(currentNodePath);

            // Level progress is read for the city index that _cityModel reports as current.
            ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(_cityModel.GetCityIndex());
            bool hasLevelProgress = cityProgress.GetLevelProgress(currentNodePath) != null;
            bool hasBuildingProgress = _cityModel.GetBuildingProgress(currentNodePath) != null;

            IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
            // The daily challenge counts only when its city matches the current city index;
            // whether it is active is checked later, in its own branch.
            bool isInCorrectCityForDailyChallenge = dailyChallengeInventory.GetCity() == _cityModel.GetCityIndex();

            if (hasLevelProgress && !hasBuildingProgress && monumentConfig != null)
            {
                ShowMeButtonFlowTrackingData trackingData = new ShowMeButtonFlowTrackingData("PlayButton", _cityModel.GetBuildingTrackingIdentifier(currentNodePath));
                yield return _commandFactory.Get<OpenRecommendedLevelForMissingResourcesCommand>()
                    .ExecuteAsync(monumentConfig.GetBuildPrice().GetTypeList(), trackingData);
            }
            else if (hasLevelProgress && !hasBuildingProgress && roadblockConfig != null)
            {
                string trackingIdentifier = _cityModel.GetBuildingTrackingIdentifier(currentNodePath);
                ShowMeButtonFlowTrackingData trackingData = new ShowMeButtonFlowTrackingData("PlayButton", trackingIdentifier);
                yield return _commandFactory.Get<OpenRecommendedLevelForMissingBuildersCommand>()
                    .ExecuteAsync(_cityModel.GetBuilderDependentConfig(currentNodePath), trackingData);
            }
            else if (!hasLevelProgress)
            {
                ShowMeButtonFlowTrackingData trackingData = new ShowMeButtonFlowTrackingData("PlayButton", "ReachNextBuilding");
                yield return _commandFactory.Get<OpenRecommendedLevelToReachTheNextBuildingCommand>().ExecuteAsync(trackingData);
            }
            else if (isInCorrectCityForDailyChallenge && dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)))
            {
                ShowMeButtonFlowTrackingData trackingData = new ShowMeButtonFlowTrackingData("PlayButton", _userDataModel.GetInventory().GetDailyChallengeInventory().GetUUID());
                yield return _commandFactory.Get<OpenRecommendedLevelForDailyChallengeCommand>().ExecuteAsync(trackingData);
            }
            else
            {
                // Fallback when no daily challenge applies.
                ShowMeButtonFlowTrackingData trackingData = new ShowMeButtonFlowTrackingData("PlayButton", "MasterTheCity");
                yield return _commandFactory.Get<OpenRecommendedLevelForMasteringTheCityCommand>().ExecuteAsync(trackingData);
            }
        }
    }
}
