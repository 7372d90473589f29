/*
 * Declares a read view of progress in a city: its resources and gathered resources, and per-level
 * and per-building progress looked up by NodePath. It also provides the node paths of all
 * buildings, missions progress and level counts.
 */
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.city.config;

namespace fenlevio.application
{
    public interface ICityProgressReadonly
    {
        IResourceCollectionReadonly GetResources();
        ILevelProgressReadonly GetLevelProgress(NodePath path);
        int GetMaxLevelCount();
        IBuildingProgressReadonly GetBuildingProgress(NodePath path);
        /// <summary>
        /// Takes a tier number, the same kind of value ILevelProgressReadonly.GetHighestBeatenTier
        /// returns.
        /// </summary>
        int CountLevelsWithHighestTierBeaten(int tier);
        IEnumerable<NodePath> GetNodePathsForBuildings();
        IResourceCollectionReadonly GetGatheredResources();
        IMissionsProgressReadonly GetMissionsProgress();
    }
}
