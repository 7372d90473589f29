/*
 * Decides what the city screen's central play button should do, starting from the last unlocked
 * main-branch level. It reads that level's building type and built state from the city model, and
 * the player's progress on it from user data. From these it works out whether the player is
 * standing at a monument or roadblock they can afford, and whether any levels up to the city's end
 * are still unmastered. All the flags then go to CentralPlayButtonActionBuilder.Build. If a
 * time-locked segment starts in this city, it can lower the main-branch level count, which moves
 * where the city is treated as ending.
 */
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
public class CalculateCurrentCentralPlayButtonActionCommand : BaseCommand {
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected CityModel _cityModel;

    public CentralPlayButtonAction Execute() {
        NodePath lastUnlockedLevelPath = _cityModel.GetLastUnlockedMainBranchLevelPath();
        BuildingType buildingType = _cityModel.GetBuildingType(lastUnlockedLevelPath);
        ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(_cityModel.GetCityIndex());
        ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress(lastUnlockedLevelPath);
        // A level counts as cleared only if a progress record exists and at least one tier is
        // beaten. With no record, the monument and roadblock flags both stay false.
        bool isTierUnlocked = levelProgress != null && levelProgress.GetHighestBeatenTier() > 0;
        bool isAtMonument = isTierUnlocked && buildingType == BuildingType.Monument;
        bool isAtRoadblock = isTierUnlocked && buildingType == BuildingType.Roadblock;
        // This config is fetched whatever the building type, but it is only dereferenced below
        // when isAtMonument is true, because && short-circuits.
        MonumentNodeConfig monumentNodeConfig = _cityModel.GetCityConfig().GetMonumentNodeConfig(lastUnlockedLevelPath);
        bool hasBuiltMonumentOrRoadblock = _cityModel.IsBuildingBuilt(lastUnlockedLevelPath);
        bool isLastMonumentInCity = _cityModel.IsBuildingEndOfCity(lastUnlockedLevelPath);
        // Builders are only checked at roadblocks and resources only at monuments, so at most one
        // of these two flags can be true.
        bool hasBuildersForNextBuilding = isAtRoadblock && _cityModel.HasEnoughBuildersForBuilding(lastUnlockedLevelPath);
        bool hasResourcesForNextBuilding = isAtMonument && _cityModel.GetResources().ContainsResourceCollection(monumentNodeConfig.GetBuildPrice());
        int mainBranchLevelCount = _commandFactory.Get<GetMainBranchLevelCountForCityCommand>().Execute(_cityModel.GetCityIndex());

        TimeLockedLevelsSegment speedUpSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();
        int currentCity = _cityModel.GetCityIndex();

        // A segment starting in this city replaces the count with its starting monument's level.
        // For example, a city with 40 main-branch levels whose segment starts at level 25 is
        // treated as ending at 25.
        if (speedUpSegment != null && speedUpSegment.startingMonument.city == currentCity) {
            mainBranchLevelCount = speedUpSegment.startingMonument.level;
        }

        // This logic is needed to correct the end of the city level, because currently the
        // city config doesn't include the levels inside of the locked branches
        if (hasBuiltMonumentOrRoadblock && mainBranchLevelCount == lastUnlockedLevelPath.level) {
            isLastMonumentInCity = true;
        }
        
        // This stays true unless the level is a built last monument, which is the only case in
        // which the builder reads it.
        bool hasUnmasteredLevels = true;

        if (hasBuiltMonumentOrRoadblock) {
            if (isLastMonumentInCity) {
                // Exists stops at the first in-range level node that still has an unbeaten tier.
                // Nodes outside the range never count as unmastered.
                hasUnmasteredLevels = _cityModel.GetCityConfig().levelNodes.Exists((LevelNodeConfig n) => {
                    bool isUnmastered = false;
                    bool isWithinMainBranchRange = true;

                    // A side-branch node is judged by the main-branch level of its branch root, so
                    // a whole branch rooted beyond the count is ignored.
                    if (!n.path.IsOnTheMainBranch()) {
                        NodePath rootNode = _cityModel.GetBranchRootConfig(n.path.branch).root;

                        if (rootNode.level > mainBranchLevelCount) {
                            isWithinMainBranchRange = false;
                        }
                    } else if (n.path.level > mainBranchLevelCount) {
                        isWithinMainBranchRange = false;
                    }

                    if (isWithinMainBranchRange) {
                        isUnmastered = !_cityModel.GetIfAllTiersAreBeaten(n.path);
                    }

                    return isWithinMainBranchRange ? isUnmastered : false;
                });
            }
        }

        // Resources feed the builder's canBuildMonument parameter and builders feed
        // canBuildRoadblock, following the order of its parameters.
        return CentralPlayButtonActionBuilder.Build(lastUnlockedLevelPath, isAtMonument, isAtRoadblock, hasBuiltMonumentOrRoadblock, isLastMonumentInCity, hasUnmasteredLevels, hasResourcesForNextBuilding, hasBuildersForNextBuilding);
    }
}

}
