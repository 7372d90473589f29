/*
 * Builds a list of level node configs by chaining filters that narrow a working set using progress
 * queries on CityModel. The working set starts as a copy of every level node in the city config.
 * Each filter replaces it with the matching subset and returns the same instance, so chained
 * filters combine as AND. Or() banks the current survivors and restarts from the full config minus
 * those, so the next chain forms an alternative group. ToList joins both.
 */
using UnityEngine;
using System.Collections.Generic;
using fenlevio.city.config;
using System;

namespace fenlevio.city
{
	public class LevelFilter
	{
		/// <summary>
		/// Levels kept by earlier groups closed with Or(); filters never change this list.
		/// </summary>
		private readonly List<LevelNodeConfig> _pickedLevels = new List<LevelNodeConfig>();

		private readonly CityModel _cityModel;

		/// <summary>
		/// Current candidate set, reassigned by every filter and rebuilt by Or().
		/// </summary>
		private List<LevelNodeConfig> _workingSet;

		public LevelFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
			PrepareWorkingSetFromCityModel();
		}

		/// <summary>
		/// Picked levels come first, followed by whatever survives in the current group.
		/// </summary>
		public List<LevelNodeConfig> ToList()
		{
			List<LevelNodeConfig> result = new List<LevelNodeConfig>();
			result.AddRange(_pickedLevels);
			result.AddRange(_workingSet);
			return result;
		}

		public LevelFilter IsUnlocked()
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) => _cityModel.IsLevelUnlocked(l.path));
			return this;
		}

		/// <summary>
		/// A level counts as played once at least one of its tiers is beaten.
		/// </summary>
		public LevelFilter Played()
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int tiersBeaten = _cityModel.GetTiersBeaten(nodePath);
					return tiersBeaten > 0;
				});
			return this;
		}

		public LevelFilter NotMastered()
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					return !_cityModel.GetIfAllTiersAreBeaten(nodePath);
				});
			return this;
		}

		public LevelFilter CurrentTier(int tier)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					return _cityModel.GetCurrentTier(nodePath) == tier;
				});
			return this;
		}

		public LevelFilter IsOnMainBranch(bool isOnMain)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					// Branch 1 is taken as the main branch; passing false keeps only side-branch
					// levels.
					return isOnMain == (nodePath.branch == 1);
				});
			return this;
		}

		public LevelFilter HasNoUncollectedBeaver()
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int currentTier = _cityModel.GetCurrentTier(nodePath);
					// Only the node's current tier is checked; a returned builder of type None
					// counts as no builder.
					var unlockedBuilder = _cityModel.GetUncollectedBuilderAtTier(new TierPath(nodePath, currentTier));
					bool hasAnyUnlockedBuilder = unlockedBuilder != null && unlockedBuilder.type != BuildingType.None;
					return !hasAnyUnlockedBuilder;
				});
			return this;
		}

		public LevelFilter HasAllResourceRewards(IEnumerable<Resource.Type> resourceTypes)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int currentTier = _cityModel.GetCurrentTier(nodePath);
					List<Resource.Type> resourceRewardTypes = _cityModel.GetResourceRewardTypes(new TierPath(nodePath, currentTier));
					// With an empty resourceTypes every level passes, since there is nothing to
					// miss.
					foreach (var resourceType in resourceTypes)
					{
						if (!resourceRewardTypes.Contains(resourceType))
						{
							return false;
						}
					}
					return true;
				});
			return this;
		}

		public LevelFilter HasAnyResourceRewards(IEnumerable<Resource.Type> resourceTypes)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int currentTier = _cityModel.GetCurrentTier(nodePath);
					List<Resource.Type> resourceRewardTypes = _cityModel.GetResourceRewardTypes(new TierPath(nodePath, currentTier));
					// With an empty resourceTypes no level passes, the opposite of
					// HasAllResourceRewards.
					foreach (var resourceType in resourceTypes)
					{
						if (resourceRewardTypes.Contains(resourceType))
						{
							return true;
						}
					}
					return false;
				});
			return this;
		}

		public LevelFilter NextIsBuilderLocation(List<BuilderLocation> builderLocations)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int tiersBeaten = _cityModel.GetTiersBeaten(nodePath);
					foreach (var location in builderLocations)
					{
						// Only the tier right after the beaten ones matches: with 2 tiers beaten,
						// only a location at tier 3 counts.
						if (location.tierPath.nodePath == nodePath && location.tierPath.tier == tiersBeaten + 1)
						{
							return true;
						}
					}
					return false;
				});
			return this;
		}

		public LevelFilter IsAnyTierUncollectedBuilderLocation(List<BuilderLocation> builderLocations)
		{
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) =>
				{
					NodePath nodePath = l.path;
					int tiersBeaten = _cityModel.GetTiersBeaten(nodePath);
					foreach (var location in builderLocations)
					{
						// Any tier not yet beaten matches: with 2 tiers beaten, locations at tier
						// 3 or 5 both count.
						if (location.tierPath.nodePath == nodePath && location.tierPath.tier >= tiersBeaten + 1)
						{
							return true;
						}
					}
					return false;
				});
			return this;
		}

		public LevelFilter IsInRangeTo(NodePath nodePath, int distance)
		{
			// Distance is measured in main-branch level indices: reference level 10 and distance 2
			// keep levels 8 through 12, and side-branch levels use their branch root's level.
			int levelIndex = GetLevelIndexOnMainBranchForNode(nodePath);
			_workingSet = _workingSet.FindAll((LevelNodeConfig l) => Mathf.Abs(levelIndex - GetLevelIndexOnMainBranchForNode(l.path)) <= distance);
			return this;
		}

		public LevelFilter Or()
		{
			_pickedLevels.AddRange(_workingSet);

			PrepareWorkingSetFromCityModel();

			// Removing already picked levels keeps a later group from adding them to ToList a
			// second time.
			_workingSet.RemoveAll((LevelNodeConfig l) => _pickedLevels.Contains(l));
			return this;
		}

		public LevelFilter Shuffle()
		{
			// Only the working set is reordered; picked levels keep their order in ToList.
			_workingSet.Shuffle();
			return this;
		}

		private void PrepareWorkingSetFromCityModel()
		{
			_workingSet = new List<LevelNodeConfig>(_cityModel.GetCityConfig().levelNodes);
		}

		/// <summary>
		/// A side-branch node is placed at the level of its branch's root node, so it sits next to
		/// where it leaves the main branch.
		/// </summary>
		private int GetLevelIndexOnMainBranchForNode(NodePath nodePath)
		{
			int result = nodePath.level;
			if (!nodePath.IsOnTheMainBranch())
			{
				var branchRootConfig = _cityModel.GetBranchRootConfig(nodePath.branch);
				result = branchRootConfig.root.level;
			}
			return result;
		}
	}
}
