/*
 * Answers questions about one city's levels, tiers, rewards, buildings and builders by combining
 * static city and balancing configs with read-only player and tutorial progress. Setup stores
 * every dependency and has to run before any query, since no field is initialised elsewhere; after
 * that only the server time used for time locks can be replaced. Level unlocking looks at a node's
 * parent, and if that parent is a monument or roadblock it also needs the parent to be built and
 * outside a still-locked time segment. Hood queries walk along a branch from one blocker to the
 * next, and resource rewards fall back from a content override to a per-tier override to a value
 * computed from level stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenlevio.application;
using UnityEngine;
using fenlevio.city.config;
namespace fenlevio.city{

public class CityModel : IInjectable
{
    protected int _cityIndex;
    protected CityConfig _cityConfig;
    protected WorldCityConfig _worldCityConfig;
    protected FullCityNodeCounts _fullCityNodeCounts;
    protected ICityProgressReadonly _cityProgress;
    protected ITutorialProgressReadonly _tutorialsProgress;
    protected BalancingGeneralConfig _balancingGeneralConfig;
    protected ContentOverridesConfig _contentOverridesConfig;
    /// <summary>
    /// Only IsLevelUnlocked reads this, to pick the lowest time-locked segment that is still
    /// locked; UpdateLastServerTimeCheckedForTimeLockedMonuments replaces it.
    /// </summary>
    protected DateTime _lastServerTimeCheckedForTimeLockedMonuments;
    protected TimeLockedLevelsConfig _timeLockedLevelsConfig;

    /// <summary>
    /// Stores references only and checks nothing; _contentOverridesConfig is the one dependency the
    /// class tolerates as null.
    /// </summary>
    public void Setup(int cityIndex, CityConfig cityConfig, WorldCityConfig worldCityConfig, 
        FullCityNodeCounts fullCityNodeCounts, ICityProgressReadonly cityProgress, 
        ITutorialProgressReadonly tutorialsProgress, BalancingGeneralConfig balancingGeneralConfig, 
        ContentOverridesConfig contentOverridesConfig, DateTime lastServerTimeCheckedForTimeLockedMonuments, 
        TimeLockedLevelsConfig timeLockedLevelsConfig)
    {
        _cityIndex = cityIndex;
        _cityConfig = cityConfig;
        _worldCityConfig = worldCityConfig;
        _fullCityNodeCounts = fullCityNodeCounts;
        _cityProgress = cityProgress;
        _tutorialsProgress = tutorialsProgress;
        _balancingGeneralConfig = balancingGeneralConfig;
        _contentOverridesConfig = contentOverridesConfig;
        _lastServerTimeCheckedForTimeLockedMonuments = lastServerTimeCheckedForTimeLockedMonuments;
        _timeLockedLevelsConfig = timeLockedLevelsConfig;
    }

    public CityConfig GetCityConfig()
    {
        return _cityConfig;
    }

    public int GetCityIndex()
    {
        return _cityIndex;
    }

    public FullCityNodeCounts GetNodeCounts()
    {
        return _fullCityNodeCounts;
    }

    /// <summary>
    /// Changing this time can change IsLevelUnlocked results for levels behind time-locked
    /// monuments without any progress changing.
    /// </summary>
    public void UpdateLastServerTimeCheckedForTimeLockedMonuments(DateTime lastServerTimeCheckedForTimeLockedMonuments)
    {
        _lastServerTimeCheckedForTimeLockedMonuments = lastServerTimeCheckedForTimeLockedMonuments;
    }

    public IResourceCollectionReadonly GetResources()
    {
        return _cityProgress.GetResources();
    }

    public CityBranchRootConfig GetBranchRootConfig(int branch)
    {
        // Takes the first root whose branch number matches; a config with no root for the branch
        // is treated as broken data and throws.
        CityBranchRootConfig rootConfig = _cityConfig.branchRoots.Find(config => config.branch == branch);
        
        if (rootConfig == null)
        {
            throw new UnityException("Could not find rootConfig for branch: " + branch);
        }
        
        return rootConfig;
    }

    public bool IsNodePathBranchRoot(NodePath nodePath, out int branch)
    {
        // Matches by NodePath equality and uses the first root found; when none matches, branch is
        // set to 0 so the out parameter is always assigned.
        CityBranchRootConfig rootConfig = _cityConfig.branchRoots.Find(config => config.root == nodePath);

        if (rootConfig == null)
        {
            branch = 0;
            return false;
        }
        
        branch = rootConfig.branch;
        return true;
    }

    /// <summary>
    /// Only paths that are branch roots get an entry, so the dictionary may have fewer keys than
    /// mainNodePaths has items; a root path listed twice makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<NodePath, List<NodePath>> GetAllBranchRevealedNodes(List<NodePath> mainNodePaths)
    {
        var branches = new Dictionary<NodePath, List<NodePath>>();
        foreach (var path in mainNodePaths)
        {
            int branch;
            if(IsNodePathBranchRoot(path, out branch))
            { 
                branches.Add(path, GetBranchNodes(branch));
            }
        }
        
        return branches;
    }
    
    /// <summary>
    /// Builds levels 1 up to one below the branch's last node, using that node's city and branch,
    /// and then adds the last node itself; for a last node at level 4 this gives levels 1, 2, 3 and
    /// then the node. If the last node is at level 1 or lower, the list holds only that node.
    /// </summary>
    private List<NodePath> GetBranchNodes(int branch)
    {
        List<NodePath> results = new List<NodePath>();
        var lastNode = GetLastNodeInBranch(branch);
        for (int i = 1; i < lastNode.level; i++)
        {
            var nodePath = new NodePath(lastNode.city, lastNode.branch, i);
            results.Add(nodePath);
        }
        results.Add(lastNode);
        return results;
    }

    public bool IsLevelUnlocked(NodePath nodePath)
    {
        // The first main-branch level has no parent to check, so it is always open.
        if (nodePath.IsOnTheMainBranch()
            && nodePath.level == 1)
        {
            return true;
        }

        // Unlocking depends on the node's parent; if that parent is a monument or roadblock, it
        // also has to be built and not time-locked.
        NodePath openingMonument = _cityConfig.GetParentToNode(nodePath);
        BaseCityNodeConfig blockingMonument = GetBlockingNodeAt(openingMonument);

        if (blockingMonument != null)
        {
            bool monumentIsBuilt = IsBuildingBuilt(openingMonument);
            if (!monumentIsBuilt)
            {
                return false;
            }
                
            // A null segment means nothing is time-locked any more at the stored server time, so
            // only built state and parent progress decide.
            TimeLockedLevelsSegment lowestStillLockedSegment = 
                _timeLockedLevelsConfig.GetLowestStillLockedSegment(_lastServerTimeCheckedForTimeLockedMonuments);
            
            if(lowestStillLockedSegment != null)
            {
                // A monument at or past the start of the lowest locked segment keeps the level
                // locked even though it is built.
                if (blockingMonument.path.IsFurtherOrEqualOnMainBranch(lowestStillLockedSegment.startingMonument))
                {
                    return false;
                }
            }
        }
            
        // Finally the level is open only if the player has progress recorded on the parent node.
        return _cityProgress.GetLevelProgress(openingMonument) != null;
    }

    public int GetTiersBeaten(NodePath nodePath)
    {
        ILevelProgressReadonly levelProgress = _cityProgress.GetLevelProgress(nodePath);
        // A level with no progress counts as zero tiers beaten.
        return levelProgress == null ? 0 : levelProgress.GetHighestBeatenTier();
    }

    /// <summary>
    /// The tier the level is currently played at, capped at its highest tier
    /// </summary>
    public int GetCurrentTier(NodePath nodePath)
    {
        // The config is read before the progress check, so the node must have a level config even
        // for a level never played.
        LevelNodeConfig levelNodeConfig = _cityConfig.GetLevelNodeConfig(nodePath);
        ILevelProgressReadonly levelProgress = _cityProgress.GetLevelProgress(nodePath);
        int maxTier = levelNodeConfig.tiers.Count;
        if (levelProgress == null)
        {
            return 1;
        }
        // Plays the tier after the highest one beaten, but never above the tier count: with 3
        // tiers and 3 beaten, Min(4, 3) gives 3.
        return Mathf.Min(levelProgress.GetHighestBeatenTier() + 1, maxTier);
    }

    /// <summary>
    /// What resource types will be rewarded by a level
    /// </summary>
    public List<Resource.Type> GetResourceRewardTypes(TierPath tierPath)
    {
        ResourceRewards levelTierResourceRewards = GetResourceRewards(tierPath);

        List<Resource.Type> result = new List<Resource.Type>();
        foreach (ResourceColorGroupMapping mapping in levelTierResourceRewards.mappings)
        { 
            // Computed values are rounded to one decimal, so any rate below 0.05 becomes 0 and its
            // resource type is left out here.
            if(mapping.resourcesPerDroppedBubble > 0)
                result.Add(mapping.resourceType);
        }

        return result;
    }

    /// <summary>
    /// What type of resources the level will give and what color they will drop
    /// </summary>
    public ResourceRewards GetResourceRewards(TierPath tierPath)
    {
        // Rewards are chosen in order: a content override for this tier path, then the tier's own
        // enabled override, then a computed mapping.
        if (_contentOverridesConfig != null)
        {
            LevelTierOverrides levelTierOverrides = _contentOverridesConfig.GetLevelTierOverridesAtPath(tierPath);
            if(levelTierOverrides!= null && levelTierOverrides.resourceRewards != null)
                return levelTierOverrides.resourceRewards;
        }
        
        LevelNodeConfig levelNodeConfig = _cityConfig.GetLevelNodeConfig(tierPath.nodePath);
        // Tiers are 1-based in TierPath, so tier 1 reads index 0.
        LevelTierConfig levelTierConfig = levelNodeConfig.tiers[tierPath.tier - 1];
        ResourceRewards resourceRewardsOverride = levelTierConfig.resourceRewardOverrides;

        if (resourceRewardsOverride.isEnabled)
        {
            return resourceRewardsOverride;
        }
        
        return ResourceRewardsComputation(tierPath, levelTierConfig);
    }

    private ResourceRewards ResourceRewardsComputation(TierPath tierPath, LevelTierConfig levelTierConfig)
    {
        ResourceRewards result = new ResourceRewards();

        // Rare and epic rewards depend on how many color groups the level stats list: with one
        // color only common drops, and epic needs neither exactly one nor exactly two.
        bool hasOnlyOneColor = levelTierConfig.levelStats.top3sortedColorGroupAverageCounts.Count == 1;
        bool hasOnlyTwoColors = levelTierConfig.levelStats.top3sortedColorGroupAverageCounts.Count == 2;
        // Any branch above 1 sets this flag, which lifts the level-number pattern below so both
        // rare and epic can unlock.
        bool timelocked = tierPath.Branch > 1;
        // On branch 1 with three colors the pattern cycles by level: level 4 (remainder 1) gets
        // rare and epic, level 5 (remainder 2) gets rare only, level 6 (remainder 0) gets epic
        // only. With exactly two colors rare always unlocks and epic never does.
        bool unlocksRareResource = 
            !hasOnlyOneColor && (timelocked || tierPath.Level % 3 != 0 || hasOnlyTwoColors);
        bool unlocksEpicResource = 
            !hasOnlyOneColor && !hasOnlyTwoColors && (timelocked || tierPath.Level % 3 != 2);


        // A common mapping is always added, so every computed reward has at least one entry.
        result.mappings.Add(
            ComputeColorGroupMappingForTierResource(
                Resource.Type.Common,
                levelTierConfig.levelStats, _balancingGeneralConfig.GetResourceRewardForTier(tierPath.tier, Resource.Type.Common)
            )
        );
        if (unlocksRareResource)
        {
            result.mappings.Add(
                ComputeColorGroupMappingForTierResource(
                    Resource.Type.Rare,
                    levelTierConfig.levelStats, _balancingGeneralConfig.GetResourceRewardForTier(tierPath.tier, Resource.Type.Rare)
                )
            );
        }
        if (unlocksEpicResource)
        {
            result.mappings.Add(
                ComputeColorGroupMappingForTierResource(
                    Resource.Type.Epic,
                    levelTierConfig.levelStats, _balancingGeneralConfig.GetResourceRewardForTier(tierPath.tier, Resource.Type.Epic)
                )
            );
        }

        return result;
    }

    /// <summary>
    /// Spreads a tier's total reward for one resource type over the bubbles expected to drop in the
    /// color group that type is mapped to.
    /// </summary>
    private ResourceColorGroupMapping ComputeColorGroupMappingForTierResource(
        Resource.Type type, 
        LevelStatsForRewardsComputation stats,
        int totalResourceRewardForTier)
    {
        ResourceColorGroupMapping mapping = new ResourceColorGroupMapping
        {
            resourceType = type
        };

        // Uses the numeric value of the resource type as an index into the sorted top-three list,
        // so that value has to be a valid index for the type being computed.
        ColorGroupAverageCount resourceColorGroupsTop3 =
            stats.top3sortedColorGroupAverageCounts[(int) type];

        // Divides the total by the group's average count plus the moves per color group; the 1.0f
        // makes that division floating point. With a total of 100, an average count of 15, 20
        // moves and 4 color groups this gives 100 / (15 + 5) = 5.0.
        float resourcesPerDroppedBubble = totalResourceRewardForTier /
                                          (resourceColorGroupsTop3.averageCount + 1.0f * stats.movesForLevel /
                                              stats.colorGroups);
        // Rounds to one decimal using Math.Round's default midpoint-to-even rule, so 100 / 17 =
        // 5.88 becomes 5.9.
        resourcesPerDroppedBubble = (float) System.Math.Round(resourcesPerDroppedBubble, 1);
        mapping.colorGroup = resourceColorGroupsTop3.colorGroup;
        mapping.resourcesPerDroppedBubble = resourcesPerDroppedBubble;

        return mapping;
    }

    public bool GetIfAllTiersAreBeaten(NodePath nodePath)
    {
        LevelNodeConfig levelNodeConfig = _cityConfig.GetLevelNodeConfig(nodePath);
        ILevelProgressReadonly levelProgress = _cityProgress.GetLevelProgress(nodePath);
        int maxTier = levelNodeConfig.tiers.Count;
        // An unplayed level is never fully beaten, even when its config has no tiers.
        if (levelProgress == null) {
            return false;
        }
        // Checks for equality with the tier count rather than at least, so the result is false if
        // the stored highest tier is above the configured count.
        return levelProgress.GetHighestBeatenTier() == maxTier;
    }

    public LevelTierRewards GetPotentialOneTimeRewards(NodePath nodePath)
    {
        ILevelProgressReadonly levelProgress = _cityProgress.GetLevelProgress(nodePath);
        // Both values are computed before the null check; GetIfAllTiersAreBeaten itself returns
        // false for unplayed levels, so this order does not change the result.
        bool tiersAreUnlocked = IsFeatureUnlocked(UnlockableFeatures.TIERS);
        bool allCurrentTiersBeaten = GetIfAllTiersAreBeaten(nodePath);

        if (levelProgress == null) //first time you play
        {
            return _balancingGeneralConfig.GetOneTimeRewardsByTier(1);
        }
        // Once every tier is beaten there is nothing left to earn once.
        if (allCurrentTiersBeaten)
        {
            return null;
        }
        if (tiersAreUnlocked == false && levelProgress.GetHighestBeatenTier() == 1) //Beat last level, tiers not unlocked
        {
            return null; //no rewards
        }

        // Otherwise offers the reward of the next tier to beat: highest beaten 2 gives tier 3
        // rewards.
        return _balancingGeneralConfig.GetOneTimeRewardsByTier(levelProgress.GetHighestBeatenTier() + 1);
    }

//configs are data we baked into the game that can't change. We  need to give them to ourselves to build the level map and the linear challenge path
    public LevelNodeConfig GetLevelNodeConfig(NodePath nodePath)
    {
        // An invalid path gives null instead of a lookup, and a valid path with no level config
        // also gives whatever null the city config returns.
        LevelNodeConfig levelNodeConfig = null;
        if (nodePath.IsValid())
        {
            levelNodeConfig = _cityConfig.GetLevelNodeConfig(nodePath);
        }

        return levelNodeConfig;
    }

//progress is dynamic data that changes over time as we play. This HAS TO BE IN THE MODEL. Methods that want to use progress have to be in the model as well.
    public NodePath GetLastUnlockedMainBranchLevelPath()
    {
        NodePath lastUnlockedMainBranchLevelPath = new NodePath();
        // Calls IsLevelUnlocked for every main-branch level node and keeps the one with the
        // highest level, whatever order the configs are listed in.
        foreach (LevelNodeConfig levelNodeConfig in _cityConfig.levelNodes)
        {
            if (levelNodeConfig.path.IsOnTheMainBranch() && IsLevelUnlocked(levelNodeConfig.path) && levelNodeConfig.path.level > lastUnlockedMainBranchLevelPath.level) // the starting point is the default NodePath which has level set to 0
            {
                lastUnlockedMainBranchLevelPath = levelNodeConfig.path;
            }
        }
        return lastUnlockedMainBranchLevelPath;
    }

    public NodePath GetNextLevelNode(NodePath currentPath)
    {
        // Only the level number changes, so this never moves to another branch or city.
        NodePath potentialNextLevelPath = new NodePath(currentPath.city, currentPath.branch, currentPath.level + 1);
        if (_cityConfig.GetLevelNodeConfig(potentialNextLevelPath) != null)
        {
            return potentialNextLevelPath;
        }

        // NodePath(0, 0, 0) serves as the "no such level" result, so callers have to compare
        // against it; it is not null.
        return new NodePath(0, 0, 0);
    }

    public NodePath GetPreviousLevelNode(NodePath currentPath)
    {
        // From level 1 this looks up level 0, which normally finds no config and returns the empty
        // path.
        NodePath potentialPreviousLevelPath = new NodePath(currentPath.city, currentPath.branch, currentPath.level - 1);
        if (_cityConfig.GetLevelNodeConfig(potentialPreviousLevelPath) != null)
        {
            return potentialPreviousLevelPath;
        }

        return new NodePath(0, 0, 0);
    }

    public NodePath GetLastNodeInBranch(int branch)
    {
        return _cityConfig.GetLastNodeInBranch(branch);
    }

    /// <summary>
    /// Finds the hood after the furthest unlocked main-branch level: the next blocker, counting
    /// that level itself, starts it and the blocker after that ends it.
    /// </summary>
    public List<NodePath> GetNodePathsOfNextHood()
    {
        NodePath lastUnlockedMainBranchLevelPath = GetLastUnlockedMainBranchLevelPath();
        NodePath hoodStartPath = GetNextBlocker(lastUnlockedMainBranchLevelPath, true);
        NodePath hoodEndPath = GetNextBlocker(hoodStartPath);

        List<NodePath> result = new List<NodePath>();
        // Goes from the level after the starting blocker up to and including the ending blocker: a
        // start at level 5 and an end at level 10 give levels 6 to 10, all on the start's city and
        // branch.
        for (int currentLevel = hoodStartPath.level + 1; currentLevel <= hoodEndPath.level; currentLevel++)
        {
            result.Add(new NodePath(hoodStartPath.city, hoodStartPath.branch, currentLevel));
        }

        return result;
    }
    
    public List<NodePath> GetNodePathsOfHood(NodePath blockerBeforeHood)
    {
        NodePath nextBlocker = GetNextBlocker(blockerBeforeHood);
        List<NodePath> result = new List<NodePath>();
        // Covers the level after the given blocker up to and including the next blocker; if the
        // next blocker is not at a higher level, the list is empty.
        for (int i = blockerBeforeHood.level + 1; i < nextBlocker.level+1; i++)
        {
            NodePath nodePath = new NodePath(blockerBeforeHood.city ,blockerBeforeHood.branch, i);
            result.Add(nodePath);
        }
        return result;
    }



    /// <summary>
    /// Leaves out the given path itself when looking for the next blocker.
    /// </summary>
    public NodePath GetNextBlocker(NodePath nodePath)
    {
        return GetNextBlocker(nodePath, false);
    }

    public NodePath GetNextBlocker(NodePath nodePath, bool includeNodePath)
    {
        return _cityConfig.GetNextBlocker(nodePath, includeNodePath);
    }

    public NodePath FindLastBuiltBlocker()
    {
        return FindBlockersOfLastPlayableHood(false);
    }
    
    public NodePath FindFirstUnbuiltBlocker()
    {
        return FindBlockersOfLastPlayableHood(true);
    }

    /// <summary>
    /// Walks the branch-1 blocking configs in the order GetBlockingConfigs returns them and stops
    /// at the first one that is not built. With isLaterMonument it returns that unbuilt blocker,
    /// otherwise the last built blocker seen before it.
    /// </summary>
    private NodePath FindBlockersOfLastPlayableHood(bool isLaterMonument)
    {
        NodePath nodePath = new NodePath();
        List<BaseCityNodeConfig> buildingConfigs = _cityConfig.GetBlockingConfigs(true);

        foreach (BaseCityNodeConfig baseCityNodeConfig in buildingConfigs)
        {
            if (baseCityNodeConfig.path.branch == 1)
            {
                if (!IsBuildingBuilt(baseCityNodeConfig.path))
                {
                    if (isLaterMonument)
                    {
                        return baseCityNodeConfig.path;
                    }
                    else
                    {
                        // If the very first branch-1 blocker is unbuilt, this is still the default
                        // NodePath, meaning no blocker has been built.
                        return nodePath;
                    }
                }
                else
                {
                    nodePath = baseCityNodeConfig.path;
                }
            }
        }

        // If every branch-1 blocker is built, the last built one is returned, or a default
        // NodePath when there is no unbuilt one to give.
        if (!isLaterMonument)
        {
            return nodePath;
        }
        else
        {
            return new NodePath();
        }
    }

    public IBuildingProgressReadonly GetBuildingProgress(NodePath nodePath)
    {
        return _cityProgress.GetBuildingProgress(nodePath);
    }

    public bool IsBuildingUnlocked(NodePath nodePath)
    {
        // Counts as unlocked as soon as level progress exists at the building's own path; building
        // progress is not checked.
        return _cityProgress.GetLevelProgress(nodePath) != null;
    }

    public bool IsBuildingBuilt(NodePath nodePath)
    {
        // Any building progress record at all means the building is built; its contents are not
        // checked.
        IBuildingProgressReadonly buildingProgress = _cityProgress.GetBuildingProgress(nodePath);
        return buildingProgress != null;
    }

    public bool IsBuildingEndOfCity(NodePath nodePath)
    {
        // Only branch 1 can hold the city's final building.
        if (nodePath.branch != 1)
        {
            return false;
        }
        
        List<MonumentNodeConfig> monuments = _cityConfig.monuments;
        // Any monument at a higher level, on any branch, means this is not the end of the city;
        // this loop compares levels only.
        foreach (var monumentNodeConfig in monuments)
        {
            if (monumentNodeConfig.path.level > nodePath.level)
            {
                return false;
            }
        }

        MonumentNodeConfig monufmentConfig = _cityConfig.GetMonumentNodeConfig(nodePath);
        return monufmentConfig != null;
    }
    
    public BaseCityNodeConfig GetBlockingNodeAt(NodePath nodePath)
    {
        // A monument takes priority over a roadblock at the same path.
        MonumentNodeConfig monument = _cityConfig.GetMonumentNodeConfig(nodePath);
        if (monument != null)
        {
            return monument;
        }
        return _cityConfig.GetRoadblockNodeConfig(nodePath);
    }

    public IBuildersDependentConfig GetBuildersDependentNodeAt(NodePath nodePath)
    {
        // Checks restaurant, then roadblock, then factory, and returns the first found; null comes
        // from the factory lookup when none matches.
        RestaurantNodeConfig restaurantDependentConfig = _cityConfig.GetRestaurantNodeConfig(nodePath);
        if (restaurantDependentConfig != null)
        {
            return restaurantDependentConfig;
        }

        RoadblockNodeConfig roadblockDependentConfig = _cityConfig.GetRoadblockNodeConfig(nodePath);
        if (roadblockDependentConfig != null)
        {
            return roadblockDependentConfig;
        }

        return _cityConfig.GetFactoryNodeConfig(nodePath);
    }

  
    public BuildingType GetBuildingType(NodePath nodePath)
    {
        // The first match wins, in the order monument, restaurant, roadblock, trader, factory, so
        // a path listed in more than one collection reports only the earliest type.
        if (_cityConfig.GetMonumentNodeConfig(nodePath) != null)
            return BuildingType.Monument;
        else if (_cityConfig.GetRestaurantNodeConfig(nodePath) != null)
            return BuildingType.Restaurant;
        else if (_cityConfig.GetRoadblockNodeConfig(nodePath) != null)
            return BuildingType.Roadblock;
        else if (_cityConfig.GetTraderNodeConfig(nodePath) != null)
            return BuildingType.Trader;
        else if (_cityConfig.GetFactoryNodeConfig(nodePath) != null)
            return BuildingType.Factory;
        return BuildingType.None;
    }

    public List<NodePath> GetBuildingsPaths()
    {
        // Joins the five building collections in a fixed order without removing duplicates, so a
        // path listed in two collections appears twice.
        List<NodePath> result = new List<NodePath>();
        result.AddRange(_cityConfig.monuments.ConvertAll(config => config.path));
        result.AddRange(_cityConfig.restaurants.ConvertAll(config => config.path));
        result.AddRange(_cityConfig.roadblocks.ConvertAll(config => config.path));
        result.AddRange(_cityConfig.traders.ConvertAll(config => config.path));
        result.AddRange(_cityConfig.factories.ConvertAll(config => config.path));
        return result;
    }

    public string GetNonFactoryBuildingLocaKey(NodePath nodePath)
    {
        BuildingType type = GetBuildingType(nodePath);
        switch (type)
        {
            case BuildingType.Monument:
                return _cityConfig.GetMonumentNodeConfig(nodePath).name;
            case BuildingType.Roadblock:
                return _cityConfig.GetRoadblockNodeConfig(nodePath).name;
            case BuildingType.Restaurant:
                return _cityConfig.GetRestaurantNodeConfig(nodePath).name;
            case BuildingType.Trader:
                return LocaKeys.CITY_trader_name;
            // Factories land here as well as None, because factory configs are not handled by this
            // switch; the error is logged and an empty key is returned.
            default:
                SBDebug.LogError($"Failed to get Loca Key of building for {type} at {nodePath.ToString()} via GetNonFactoryBuildingLocaKey", null); //Should never happen
                return string.Empty;
        }
    }

    public string GetBuildingTrackingIdentifier(NodePath nodePath)
    {
        BuildingType type = GetBuildingType(nodePath);
        // The building type is added as a suffix to the path's formatted id, and unknown types get
        // "_Unknown" instead of an exception.
        string trackingId = nodePath.ToFormattedId().ToString();
        switch (type)
        {
            case BuildingType.Monument:
                trackingId += "_Monument";
                break;
            case BuildingType.Roadblock:
                trackingId += "_Roadblock";
                break;
            case BuildingType.Restaurant:
                trackingId += "_Restaurant";
                break;
            case BuildingType.Factory:
                trackingId += "_Factory";
                break;
            case BuildingType.Trader:
                trackingId += "_Trader";
                break;
            default:
                SBDebug.LogError($"Failed to get tracking identifier of building for {type} at nodepath {nodePath.ToString()}", null); //Should never happen
                trackingId += "_Unknown";
                break;
        }

        return trackingId;
    }

    public bool IsValidFactoryUpgradeTier(int tierIndex, Resource.Type type)
    {
        return _balancingGeneralConfig.IsValidFactoryUpgradeTier(tierIndex, type);
    }

    public FactoryUpgradeTier GetFactoryUpgradeTier(int tierIndex, Resource.Type type)
    {
        return _balancingGeneralConfig.GetFactoryUpgradeTier(tierIndex, type);
    }

    public List<FactoryUpgradeTier> GetFactoryUpgradeTiers(Resource.Type type)
    {
        return _balancingGeneralConfig.GetFactoryUpgradeTiers(type);
    }

    public Resource.Type GetFactoryResourceType(NodePath path)
    {
        IBuildingProgressReadonly buildingProgress = _cityProgress.GetBuildingProgress(path);
        // A path with no building progress, or with building progress that is not a factory,
        // throws instead of returning a default type.
        if (buildingProgress == null || buildingProgress.GetFactoryProgress() == null)
        {
            throw new UnityException("Factory is not built, cannot get resource type");
        }
        
        return buildingProgress.GetFactoryProgress().GetResourceType();
    }

    public BuilderTierConfig GetUncollectedBuilderOnAnyTier(NodePath nodePath)
    {
        LevelNodeConfig levelConfig = _cityConfig.GetLevelNodeConfig(nodePath);
        // Checks tiers from 1 upward and returns the first uncollected builder, so lower tiers
        // come first.
        for (int i = 1; i <= levelConfig.tiers.Count; i++)
        {
            TierPath tierPath = new TierPath(nodePath, i);
            BuilderTierConfig builderConfig = GetUncollectedBuilderAtTier(tierPath);
            if (builderConfig != null)
            {
                return builderConfig;
            }
        }

        return null;
    }

    public BuilderTierConfig GetUncollectedBuilderAtTier(TierPath tierPath)
    {
        // A builder counts as uncollected only while its tier is above the highest tier beaten and
        // its target building is not built yet. With 2 tiers beaten, a builder on tier 3 is
        // uncollected and one on tier 2 is not; once the building is built, none of its builders
        // count as uncollected.
        int maxBeatenTier = GetTiersBeaten(tierPath.nodePath);
        LevelNodeConfig levelConfig = _cityConfig.GetLevelNodeConfig(tierPath.nodePath);
        BuilderTierConfig builderConfig = levelConfig.tiers[tierPath.tier-1].builder;

        // Tiers with no builder, or a builder typed None, never report an uncollected builder.
        if (builderConfig != null && builderConfig.type != BuildingType.None)
        {
            if (tierPath.tier > maxBeatenTier && !IsBuildingBuilt(builderConfig.buildingPath))
            {
                return builderConfig;
            }
        }

        return null;
    }
    
    public int GetAmountOfBuildersCollectedForBuilding(NodePath nodePath)
    {
        int amountOfCollectedBuilders = 0;
        IBuildersDependentConfig config = GetBuilderDependentConfig(nodePath);
        
        if (config != null)
        {
            foreach (BuilderLocation builder in config.GetBuilders())
            {
                // Each builder's tier path is rebuilt with the building's own city and branch and
                // only the builder's level and tier, so builder locations are read as lying on the
                // building's branch.
                TierPath tierPath = new TierPath(nodePath.city, nodePath.branch, builder.tierPath.Level, builder.tierPath.tier);
                // A null result counts as collected, which also covers a tier that has no builder
                // set up.
                if (GetUncollectedBuilderAtTier(tierPath) == null)
                {
                    amountOfCollectedBuilders++;
                }
            }
        }
        else
        {
            // Asking about a path that needs no builders is treated as a caller error and throws.
            throw new UnityException("There's no building at " + nodePath + " which requires builders!");
        }
        
        return amountOfCollectedBuilders;
    }

    public int GetAmountOfBuildersNeededForBuilding(NodePath nodePath)
    {
        IBuildersDependentConfig config = GetBuilderDependentConfig(nodePath);
        if (config != null)
        {
            return config.GetBuilders().Count;
        }

        throw new UnityException("There's no building at " + nodePath + " which requires builders!");
    }

    public bool HasEnoughBuildersForBuilding(NodePath nodePath)
    {
        // Both counts throw when the path has no builder-dependent config, so this only works for
        // buildings that need builders.
        int amountOfCollectedBuilders = GetAmountOfBuildersCollectedForBuilding(nodePath);
        int amountOfBuildersRequired = GetAmountOfBuildersNeededForBuilding(nodePath);
        return amountOfCollectedBuilders >= amountOfBuildersRequired;
    }

    public IBuildersDependentConfig GetBuilderDependentConfig(NodePath nodePath)
    {
        // Matches by path and returns the first match, or null when none matches.
        return _cityConfig.GetBuilderDependentConfigs()
            .Find(config => config.GetPath() == nodePath);
    }


    public bool IsFeatureUnlocked(string feature)
    {
        // Plain membership checks on the tutorial progress collections; this code does not handle
        // a null collection.
        return _tutorialsProgress.GetFeaturesUnlocked().Contains(feature);
    }

    public bool IsTutorialCompleted(string tutorial)
    {
        return _tutorialsProgress.GetTutorialsCompleted().Contains(tutorial);
    }
}
}
