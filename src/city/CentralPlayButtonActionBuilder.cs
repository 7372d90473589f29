/*
 * Turns city-state flags into a CentralPlayButtonAction. It builds when standing at an unbuilt
 * monument or roadblock that can be paid for, and moves to the next city when the built last
 * monument leaves nothing unmastered. In every other case it plays the next level. The action
 * always carries the given level path, whichever type is chosen.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
public class CentralPlayButtonActionBuilder {
    public static CentralPlayButtonAction Build(NodePath lastUnlockedLevelPath,
                                                bool isAtMonument,
                                                bool isAtRoadblock,
                                                bool hasBuiltMonumentOrRoadblock,
                                                bool isLastMonumentInCity,
                                                bool hasUnmasteredLevels,
                                                bool canBuildMonument,
                                                bool canBuildRoadblock)
    {
        CentralPlayButtonAction action = new CentralPlayButtonAction();

        // Neither flag set means the level is not at a monument or roadblock, so the only choice
        // is to play.
        if (isAtMonument || isAtRoadblock) {
            if (hasBuiltMonumentOrRoadblock) {
                if (isLastMonumentInCity) {
                    if (hasUnmasteredLevels) {
                        action.actionType = CentralPlayButtonActionType.PlayNextLevel;
                    } else {
                        action.actionType = CentralPlayButtonActionType.GoToNextCity;
                    }
                } else {
                    // A built building that is not the city's last is treated as an inconsistent
                    // state. A warning is logged, but the button still falls back to playing.
                    SBDebug.LogWarning("Invalid city state: Last unlocked node with built momument was not last monument.");

                    action.actionType = CentralPlayButtonActionType.PlayNextLevel;
                }
            } else if (isAtRoadblock && canBuildRoadblock) {
                action.actionType = CentralPlayButtonActionType.BuildNextBuilding;
            } else if (isAtMonument && canBuildMonument) {
                action.actionType = CentralPlayButtonActionType.BuildNextBuilding;
            } else {
                action.actionType = CentralPlayButtonActionType.PlayNextLevel;
            }
        } else {
            action.actionType = CentralPlayButtonActionType.PlayNextLevel;
        }

        action.nodePath = lastUnlockedLevelPath;

        return action;
    }
}

}
