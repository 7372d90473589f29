/*
 * Chooses the level that the reach-next-building flow opens: the last unlocked main-branch level,
 * or any level node of the current city when that path is not valid. It uses default dialog
 * highlights.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenRecommendedLevelToReachTheNextBuildingCommand : BaseOpenRecommendedLevelCommand
    {
        protected override NodePath GetNodePath()
        {
            NodePath nodePath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            if (nodePath.IsValid() == false)
            {
                // Fallback when there is no valid unlocked main-branch level.
                nodePath = _cityModel.GetCityConfig().levelNodes.Any().path;
            }

            return nodePath;
        }

        protected override StartLevelDialogHighlightData GetDialogHighlights()
        {
            return new StartLevelDialogHighlightData();
        }
    }
}
