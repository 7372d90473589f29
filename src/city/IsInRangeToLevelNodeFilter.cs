/*
 * Keeps level nodes whose position along the main branch lies within the given distance of the
 * reference node's position. Nodes off the main branch are placed at the level of their branch
 * root.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class IsInRangeToLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly NodePath _nodePath;
		private readonly int _distance;

		public IsInRangeToLevelNodeFilter(CityModel cityModel, NodePath nodePath, int distance)
		{
			_cityModel = cityModel;
			_nodePath = nodePath;
			_distance = distance;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			int referenceLevelIndex = GetLevelIndexOnMainBranchForNode(_nodePath);

			// With the reference at level 10 and distance 2, a main-branch node at level 12
			// passes. A side-branch node whose root is at level 7 fails.
			return Mathf.Abs(referenceLevelIndex - GetLevelIndexOnMainBranchForNode(value.path)) <= _distance;
		}

		private int GetLevelIndexOnMainBranchForNode(NodePath nodePath)
		{
			int nodeIndex = nodePath.level;

			if(nodePath.IsOnTheMainBranch() == false)
			{
				CityBranchRootConfig branchRootConfig = _cityModel.GetBranchRootConfig(nodePath.branch);

				nodeIndex = branchRootConfig.root.level;
			}

			return nodeIndex;
		}
	}
}
