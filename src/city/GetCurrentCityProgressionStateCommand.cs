/*
 * Works out where the player stands in the current city. The state defaults to BetweenBlockers. It
 * is refined only when the player has beaten at least one tier at the last unlocked main-branch
 * level and that level has a blocking node. An unbuilt monument gives AtMonument with its missing
 * resource types, and an unbuilt roadblock gives AtRoadblock. A built blocker that ends the city
 * gives RevisitingCity.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetCurrentCityProgressionStateCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;
        [Inject]
        protected UserDataModel _userDataModel;

        public PlayerProgressionState Execute()
        {
            PlayerProgressionState state = new PlayerProgressionState {type = PlayerProgressionState.Type.BetweenBlockers};
            NodePath lastUnlockedPath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            // With no tier beaten at the last unlocked level, the player is treated as between
            // blockers even if a blocker sits there.
            bool hasLeveledUpAtCurrentCity = _cityModel.GetTiersBeaten(lastUnlockedPath) > 0;
            var blockingNodeConfig = _cityModel.GetBlockingNodeAt(lastUnlockedPath);

            if (hasLeveledUpAtCurrentCity && blockingNodeConfig != null)
            {
                // The built state and building type are looked up by the blocking node's own path,
                // not by lastUnlockedPath.
                bool isCurrentBuildingUnavailable = !_cityModel.IsBuildingBuilt(blockingNodeConfig.path);
                if (isCurrentBuildingUnavailable)
                {
                    var buildingType = _cityModel.GetBuildingType(blockingNodeConfig.path);
                    switch (buildingType)
                    {
                        case BuildingType.Monument:
                            state = new PlayerProgressionState
                            {
                                type = PlayerProgressionState.Type.AtMonument
                            };
                            // The monument config for the missing resources is looked up by
                            // lastUnlockedPath.
                            state.missingResourceTypes = GetMonumentMissingResourceTypes(lastUnlockedPath);
                            break;

                        case BuildingType.Roadblock:
                            state = new PlayerProgressionState
                            {
                                type = PlayerProgressionState.Type.AtRoadblock
                            };
                            break;

                        default:
                            // Any other unbuilt building type is logged as an error, and the state
                            // stays BetweenBlockers.
                            SBDebug.LogError("Unexpected blocking building type", buildingType.ToString());
                            break;
                    }
                }
                else if (_cityModel.IsBuildingEndOfCity(blockingNodeConfig.path))
                {
                    state = new PlayerProgressionState
                    {
                        type = PlayerProgressionState.Type.RevisitingCity
                    };
                }
            }

            return state;
        }

        /// <summary>
        /// Compares the monument's build price with the city's current resources and returns the
        /// types that are short. When no monument config exists, it logs an error and returns an
        /// empty read-only list instead of null.
        /// </summary>
        private ReadOnlyCollection<Resource.Type> GetMonumentMissingResourceTypes(NodePath nodePath)
        {
            var resourceTypes = new List<Resource.Type>().AsReadOnly();
            var config = _cityModel.GetCityConfig();
            var monumentConfig = config.GetMonumentNodeConfig(nodePath);

            if (monumentConfig != null)
            {
                var buildPrice = monumentConfig.GetBuildPrice();
                var resources = _cityModel.GetResources();
                var missingResources = resources.GetMissingResources(buildPrice);
                resourceTypes = missingResources.GetTypeList();
            }
            else
            {
                SBDebug.LogError("Can't find monument config", nodePath.ToString());
            }

            return resourceTypes;
        }
    }
}
