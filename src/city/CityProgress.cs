/*
 * Holds one city's saved progress in dictionaries keyed by the string form of a NodePath, and
 * answers read-only queries over it. GetResources computes the resource total lazily and caches
 * it. SetBuildingProgress and AddEmptyResourceEntries clear that cache; any other change to
 * buildings or gathered resources needs a call to InvalidateCachedResources. Merge combines two
 * progresses field by field into a new instance.
 */
using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
    /// <summary>
    /// One city's saved progress: levels and buildings by node path (key NodePath.ToString()),
    /// resources gathered in levels, and the city badges. The resources the player holds are the
    /// gathered ones plus what buildings earned minus what they cost; that sum is cached until a
    /// transaction invalidates it.
    /// </summary>
    [Serializable]
    public class CityProgress : ICityProgressReadonly
    {
        public Dictionary<string, LevelProgress> levelProgresses = new Dictionary<string, LevelProgress>(StringComparer.Ordinal);
        public Dictionary<string, BuildingProgress> buildingProgresses = new Dictionary<string, BuildingProgress>(StringComparer.Ordinal);
        public DeviceBasedResourceCollection gatheredResources = new DeviceBasedResourceCollection();
        public MissionsProgress missionsProgress = new MissionsProgress();

        /// <summary>
        /// Null means stale; the next GetResources rebuilds it.
        /// </summary>
        private ResourceCollection _cachedResources;

        public CityProgress()
        {
        }

        #region ICityProgressReadonly

        public IResourceCollectionReadonly GetResources()
        {
            if (_cachedResources == null)
            {
                // For example, 10 gathered common resources plus one building that earned 5 and
                // spent 8 give 7 common.
                var resources = new ResourceCollection();
                resources.AddResourceCollection(gatheredResources.GetResources());
                foreach (var building in buildingProgresses.Values)
                {
                    // Null entries in the saved dictionary are skipped here and in the other
                    // loops.
                    if (building == null)
                    {
                        continue;
                    }
                    resources.AddResourceCollection(building.resourcesEarned);
                    resources.SubtractCollection(building.resourcesSpent);
                }
                _cachedResources = resources;
            }
            // The cached object itself is returned, so it reflects later changes only after an
            // invalidation.
            return _cachedResources;
        }

        /// <summary>
        /// Null when the level was never beaten.
        /// </summary>
        public ILevelProgressReadonly GetLevelProgress(NodePath path)
        {
            LevelProgress levelProgress;
            // TryGetValue leaves the out value null on a miss, and that null is returned.
            levelProgresses.TryGetValue(path.ToString(), out levelProgress);
            return levelProgress;
        }

        /// <summary>
        /// The highest main-branch level that has progress, 0 when none has.
        /// </summary>
        public int GetMaxLevelCount()
        {
            int max = 0;
            foreach (var key in levelProgresses.Keys)
            {
                // Keys are parsed back into paths. For example, main-branch levels 3 and 7 and a
                // side-branch level 9 give 7.
                NodePath path = NodePath.Parse(key);
                if (path.IsOnTheMainBranch() && path.level > max)
                {
                    max = path.level;
                }
            }
            return max;
        }

        /// <summary>
        /// Null when nothing was built (or traded, claimed) at the path.
        /// </summary>
        public IBuildingProgressReadonly GetBuildingProgress(NodePath path)
        {
            return GetWritableBuildingProgress(path);
        }

        public int CountLevelsWithHighestTierBeaten(int tier)
        {
            int count = 0;
            foreach (var levelProgress in levelProgresses.Values)
            {
                // Only an exact match counts: a level whose highest beaten tier is above tier is
                // not counted.
                if (levelProgress != null && levelProgress.highestBeatenTier == tier)
                {
                    count++;
                }
            }
            return count;
        }

        public IEnumerable<NodePath> GetNodePathsForBuildings()
        {
            // Builds a new list on each call; the paths come from the keys, not from the progress
            // objects.
            var result = new List<NodePath>();
            foreach (var pair in buildingProgresses)
            {
                if (pair.Value != null)
                {
                    result.Add(NodePath.Parse(pair.Key));
                }
            }
            return result;
        }

        public IResourceCollectionReadonly GetGatheredResources()
        {
            return gatheredResources.GetResources();
        }

        public IMissionsProgressReadonly GetMissionsProgress()
        {
            return missionsProgress;
        }

        #endregion

        public BuildingProgress GetWritableBuildingProgress(NodePath path)
        {
            BuildingProgress buildingProgress;
            buildingProgresses.TryGetValue(path.ToString(), out buildingProgress);
            // The stored object is returned, so edits change the saved progress. They leave the
            // resource cache stale until InvalidateCachedResources is called.
            return buildingProgress;
        }

        /// <summary>
        /// Null removes the building's entry.
        /// </summary>
        public void SetBuildingProgress(NodePath path, BuildingProgress buildingProgress)
        {
            if (buildingProgress == null)
            {
                buildingProgresses.Remove(path.ToString());
            }
            else
            {
                buildingProgresses[path.ToString()] = buildingProgress;
            }
            // Buildings earn and spend resources, so any change here clears the cached total.
            InvalidateCachedResources();
        }

        public void SetLevelProgress(NodePath path, LevelProgress levelProgress)
        {
            if (levelProgress == null)
            {
                levelProgresses.Remove(path.ToString());
            }
            else
            {
                // No cache invalidation here: level progress does not take part in the resource
                // sum.
                levelProgresses[path.ToString()] = levelProgress;
            }
        }

        /// <summary>
        /// Makes every resource type known to the city (amount 0), so it shows in the resource bar.
        /// </summary>
        public void AddEmptyResourceEntries()
        {
            foreach (var type in Resource.GetAllTypes())
            {
                gatheredResources.AddResource(new Resource(type, 0));
            }
            InvalidateCachedResources();
        }

        public void InvalidateCachedResources()
        {
            _cachedResources = null;
        }

        public static CityProgress Merge(CityProgress progress1, CityProgress progress2)
        {
            // A fresh instance, so its resource cache starts empty and is built from the merged
            // data.
            var result = new CityProgress();
            result.levelProgresses = CollectionsMergeHelper.MergeWithoutConflictHandling(
                progress1.levelProgresses, progress2.levelProgresses, (l1, l2) => LevelProgress.Merge(l1, l2));
            result.buildingProgresses = CollectionsMergeHelper.MergeWithoutConflictHandling(
                progress1.buildingProgresses, progress2.buildingProgresses, BuildingProgress.Merge);
            result.gatheredResources = DeviceBasedResourceCollection.Merge(progress1.gatheredResources, progress2.gatheredResources);
            result.missionsProgress = MissionsProgress.Merge(progress1.missionsProgress, progress2.missionsProgress);
            return result;
        }

        public override string ToString()
        {
            // Calls GetResources, so printing fills the cache as a side effect.
            return "levels: " + levelProgresses.Count + ", buildings: " + buildingProgresses.Count + ", resources: " + GetResources() + "\n";
        }
    }
}
