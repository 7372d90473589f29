/*
 * Holds a city's node configurations in separate lists by kind and answers path-based lookups over
 * them. Nodes are addressed by NodePath (city, branch, level). The level-1 node of any branch
 * other than branch 1 takes its parent from the root path recorded in branchRoots, which
 * GetParentToNode reads through GetRootPathOfBranch. Blocking nodes (monuments and roadblocks),
 * sorted by level, drive GetNextBlocker, which falls back to GetLastNodeInBranch when no blocker
 * lies ahead. The combining getters build fresh lists, so callers can add to or remove from a
 * result without touching the config's own lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city.config
{
    [Serializable]
        public class CityConfig
        {
            /// <summary>
            /// Each entry maps a branch number to the root path that the branch's level-1 node
            /// hangs from.
            /// </summary>
            public List<CityBranchRootConfig> branchRoots = new List<CityBranchRootConfig>();
            public List<LevelNodeConfig> levelNodes = new List<LevelNodeConfig>();
            public List<MonumentNodeConfig> monuments = new List<MonumentNodeConfig>();
            public List<RoadblockNodeConfig> roadblocks = new List<RoadblockNodeConfig>();
            public List<RestaurantNodeConfig> restaurants = new List<RestaurantNodeConfig>();
            public List<TraderNodeConfig> traders = new List<TraderNodeConfig>();
            public List<FactoryNodeConfig> factories = new List<FactoryNodeConfig>();

            public LevelNodeConfig GetLevelNodeConfig(NodePath nodePath)
            {
                // Find returns the first config whose path equals nodePath, or the type's default
                // when none does; the other per-kind getters below work the same way.
                return levelNodes.Find(node => node.path == nodePath);
            }

            public MonumentNodeConfig GetMonumentNodeConfig(NodePath nodePath)
            {
                return monuments.Find(node => node.path == nodePath);
            }

            public RoadblockNodeConfig GetRoadblockNodeConfig(NodePath nodePath)
            {
                return roadblocks.Find(node => node.path == nodePath);

            }

            public ITriviaNodeConfig GetTriviaNodeConfig(BuildingType buildingType, NodePath nodePath)
            {
                // Only roadblocks and monuments are looked up here; any other building type logs
                // an error and yields null.
                switch (buildingType)
                {
                    case BuildingType.Roadblock:
                        return roadblocks.Find(node => node.path == nodePath);
                case BuildingType.Monument:
                        return monuments.Find(node => node.path == nodePath);
                    default:
                        SBDebug.LogError("Trying to GetTriviaNodeConfig for building: " + buildingType, null);
                return null;
                }
            }

            public RestaurantNodeConfig GetRestaurantNodeConfig(NodePath nodePath)
            {
                return restaurants.Find(node => node.path == nodePath);
            }

            public TraderNodeConfig GetTraderNodeConfig(NodePath nodePath)
            {
                return traders.Find(node => node.path == nodePath);
            }

            public FactoryNodeConfig GetFactoryNodeConfig(NodePath nodePath)
            {
                return factories.Find(node => node.path == nodePath);
            }

            public List<BaseCityNodeConfig> GetBlockingConfigs(bool sortedByLevel = false)
            {
                List<BaseCityNodeConfig> result = new List<BaseCityNodeConfig>(monuments.Count + roadblocks.Count);
                result.AddRange(monuments);
                result.AddRange(roadblocks);
                if (sortedByLevel)
                {
                    // Ascending by level across both kinds and all branches; List.Sort is not
                    // stable, so blockers of equal level have no guaranteed relative order.
                    result.Sort((b1, b2) => b1.path.level.CompareTo(b2.path.level));
                }
                return result;
            }

            public List<IBuildersDependentConfig> GetBuilderDependentConfigs()
            {
                // Restaurants, roadblocks and factories are the kinds gathered here; PatchBuilding
                // in CityContentOverridesHelper searches this list by path.
                List<IBuildersDependentConfig> result = new List<IBuildersDependentConfig>(restaurants.Count + roadblocks.Count + factories.Count);
                result.AddRange(restaurants);
                result.AddRange(roadblocks);
                result.AddRange(factories);
                return result;
            }

            public List<BaseCityNodeConfig> GetNonTraderBuildingConfigs()
            {
                // Every building kind except traders, with level nodes also left out;
                // GetFullCityNodeCounts counts this list.
                List<BaseCityNodeConfig> result = new List<BaseCityNodeConfig>(monuments.Count + roadblocks.Count + restaurants.Count + factories.Count);
                result.AddRange(monuments);
                result.AddRange(roadblocks);
                result.AddRange(factories);
                result.AddRange(restaurants);
                return result;
            }

            public NodePath GetRootPathOfBranch(int branch)
            {
                var root = branchRoots.Find(branchRootConfig => branchRootConfig.branch == branch);
                if (root == null) // treat null as the error case
                {
                    // Throwing here also makes GetParentToNode throw for any level-1 node whose
                    // branch has no root entry.
                    throw new UnityException("Can't find root for branch " + branch + " in city config");
                }
                return root.root;
            }

            public NodePath GetParentToNode(NodePath nodePath)
            {
                if (nodePath.level == 1) // we are at a root so lets see what our parent is
                {
                    if (nodePath.branch == 1) // no parent at all
                    {
                        throw new UnityException("Tried to get parent node to root");
                    }
                    else
                    {
                        var parentPath = GetRootPathOfBranch(nodePath.branch); // get specific root parent
                        return parentPath;
                    }
                }
                else  // we aren't at a root so the parent path is just the previous level
                {
                    // Example: (city, 2, 3) gives (city, 2, 2), while level 1 of branch 3 gives
                    // whatever path branchRoots holds for branch 3.
                    var parentPath = new NodePath(nodePath.city, nodePath.branch, nodePath.level - 1);
                    return parentPath;
                }
            }

            public FullCityNodeCounts GetFullCityNodeCounts()
            {
                FullCityNodeCounts fullCityNodeCounts = new FullCityNodeCounts();
                // Whether a node counts for the main branch is decided by
                // NodePath.IsOnTheMainBranch, while levelNodeCount includes every branch.
                fullCityNodeCounts.mainBranchLevelNodeCount = levelNodes.FindAll(node => node.path.IsOnTheMainBranch()).Count;
                fullCityNodeCounts.levelNodeCount = levelNodes.Count;
                fullCityNodeCounts.traderCount = traders.Count;
                fullCityNodeCounts.factoryCount = factories.Count;
                fullCityNodeCounts.nonTraderBuildingCount = GetNonTraderBuildingConfigs().Count;
                return fullCityNodeCounts;
            }

            public NodePath GetNextBlocker(NodePath nodePath, bool includeNodePath)
            {
                NodePath candidatePath = new NodePath();
                // Sorted by level so the first matching blocker on the branch is the nearest one
                // ahead.
                var blocker = GetBlockingConfigs(true);
                for (var i = 0; i < blocker.Count; i++)
                {
                    var b = blocker[i];
                    if (b.path.branch == nodePath.branch)
                    {
                        // includeNodePath decides whether a blocker at nodePath's own level
                        // counts. Example: with blockers on branch 2 at levels 3 and 7 and
                        // nodePath at level 3, the result is level 3 when included and level 7
                        // when not.
                        var equalOrGreaterLevelCase = includeNodePath && b.path.level >= nodePath.level;
                        var biggerLevelCase = !includeNodePath && b.path.level > nodePath.level;
                        if (equalOrGreaterLevelCase || biggerLevelCase)
                        {
                            candidatePath = b.path;
                            break;
                        }
                    }
                }
                // candidatePath keeps its default-constructed value when nothing matched; when
                // that fails IsValid, the branch's last level node is returned instead.
                if (candidatePath.IsValid())
                {
                    return candidatePath;
                }
                else
                {
                    return GetLastNodeInBranch(nodePath.branch);
                }
            }

            public NodePath GetLastNodeInBranch(int branch)
            {
                // Starts from a default NodePath, so a branch with no level nodes returns that
                // default, and only nodes with a level above the current best replace it.
                NodePath levelNodePath = new NodePath();
                foreach (LevelNodeConfig levelConfig in levelNodes)
                {
                    // Only level node configs are scanned; monuments and other building configs do
                    // not take part.
                    if (levelConfig.path.branch == branch) // check if the level belongs to the branch
                    {
                        if (levelConfig.path.level > levelNodePath.level) // check if its the farest off
                        {
                            levelNodePath = levelConfig.path;
                        }
                    }
                }
                return levelNodePath;
            }
        }
    }
