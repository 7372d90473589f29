using System.Collections;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class HandleMissionHighlightSelectedCommand : BaseAsyncCommand
    {
        /// <summary>
        /// Runs Run through the coroutine runner and waits for it to finish.
        /// </summary>
        public IEnumerator ExecuteAsync(Mission mission, int subsequentTapIndex)
        {
          yield return _coroutineRunner.StartRoutine(Run(mission, subsequentTapIndex));
        }

        /// <summary>
        /// Handles a tap on a mission highlight. It gets the highlight info for the mission and tap
        /// index, logs the tap to tracking, then opens the selection that matches the mission type.
        /// Tracking is sent before the type switch, so a tap on an unsupported type is still
        /// tracked, even though nothing is then selected. Every branch uses the same focus path
        /// from the highlight info.
        /// </summary>
        public IEnumerator Run(Mission mission, int subsequentTapIndex)
        {
            SBDebug.AddBreadcrumb($"Mission highlight selected {mission.type} {subsequentTapIndex}");

            MissionHighlightInfo highlightInfo = MissionHighlightHelper.GetHighlightInfo(mission, subsequentTapIndex);
            
            NodePath path = highlightInfo.focusPath;
            
            var data = new TrackMissionsCommand.Data()
            {
                mission = mission,
                highlightInfo = highlightInfo
            };
            // Sent before any selection command runs, so the tap is tracked even if the selection
            // that follows fails.
            _commandFactory.Get<TrackMissionsCommand>().Execute(action: "tap_highlight", data: data);
            
            string missionId = mission.GetTrackingID();
            
            switch (mission.type)
            {
                // All level-related missions open the level start flow for the focused node, with
                // default highlight data.
                case Mission.Type.BeatNextLevel:
                case Mission.Type.BeatALevel:
                case Mission.Type.DailyChallenge:
                case Mission.Type.CoffeeRushReachMonument:
                case Mission.Type.CoffeeRushUpgradeToTier2:
                case Mission.Type.CoffeeRushUpgradeToTier3:       
                    yield return _commandFactory.Get<HandleLevelSelectedCommand>()
                        .ExecuteAsync(path, default(StartLevelDialogHighlightData), null, missionId);
                    break;
                
                case Mission.Type.Trade:
                    yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(path, missionId);
                    break;
                
                case Mission.Type.BuildFactory:
                    yield return _commandFactory.Get<SelectFactoryCommand>()
                        .ExecuteAsync(path, BuildingSelectionType.Building, missionId);
                    break;
                
                case Mission.Type.UpgradeFactory:
                    // Two steps, each awaited in order: first the building is selected, then its
                    // upgrade button. No tracking id is passed to either step.
                    yield return _commandFactory.Get<SelectFactoryCommand>()
                        .ExecuteAsync(path, BuildingSelectionType.Building, null);
                    yield return _commandFactory.Get<SelectFactoryCommand>()
                        .ExecuteAsync(path, BuildingSelectionType.UpgradeButton, null);
                    break;
                
                case Mission.Type.CollectFromFactories:
                    // Selects only the building, again without a tracking id.
                    yield return _commandFactory.Get<SelectFactoryCommand>()
                        .ExecuteAsync(path, BuildingSelectionType.Building, null);
                    break;
                
                case Mission.Type.BuildRestaurant:
                    yield return _commandFactory.Get<SelectRestaurantCommand>().ExecuteAsync(path, missionId);
                    break;
                
                case Mission.Type.BuildMonument:
                    yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(path, missionId);
                    break;
                
                case Mission.Type.BuildRoadblock:
                    yield return _commandFactory.Get<SelectRoadblockCommand>().ExecuteAsync(path, missionId);
                    break;
                
                // The tap has already been tracked; other types only log an error and end the
                // coroutine.
                default:
                    SBDebug.LogError("Unsupported mission type to select highlight", mission.type.ToString());
                    yield break;
            }
        }
    }
}
