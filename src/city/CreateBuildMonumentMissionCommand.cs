using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Needs a blocker at the latest main-branch level. Otherwise it logs an error and returns
	/// null.
	/// </summary>
	public class CreateBuildMonumentMissionCommand : BaseCommand
	{
		public CreateBuildMonumentMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config)
		{
			Mission mission = null;
			NodePath lastUnlockedMainBranchLevelPath = this._cityModel.GetLastUnlockedMainBranchLevelPath();
			BaseCityNodeConfig blockingNodeAt = this._cityModel.GetBlockingNodeAt(lastUnlockedMainBranchLevelPath);
			bool flag = blockingNodeAt == null;
			if (flag)
			{
				SBDebug.LogError("Build blocker mission requires a blocker at latest level", new object[]
				{
					lastUnlockedMainBranchLevelPath.ToString()
				});
			}
			else
			{
				Mission mission2 = new Mission
				{
					type = Mission.Type.BuildMonument,
					bucket = config.bucket,
					priority = config.priority
				};
				mission = mission2;
				mission.target = lastUnlockedMainBranchLevelPath;
				CityConfig cityConfig = this._cityModel.GetCityConfig();
				MonumentNodeConfig monumentNodeConfig = cityConfig.GetMonumentNodeConfig(lastUnlockedMainBranchLevelPath);
				bool flag2 = monumentNodeConfig != null;
				// Without a monument config the mission still comes back, but with zero progress.
				if (flag2)
				{
					ResourceCollection buildPrice = monumentNodeConfig.GetBuildPrice();
					IResourceCollectionReadonly resources = this._cityModel.GetResources();
					IResourceCollectionReadonly missingResources = resources.GetMissingResources(buildPrice);
					foreach (Resource resource in buildPrice)
					{
						// Progress is counted in summed resource units across all types, not per
						// type. For example, a price of 5 wood and 3 stone with 2 stone missing
						// gives 6 of 8.
						mission.progress.needed += resource.amount;
					}
					mission.progress.collected = mission.progress.needed;
					foreach (Resource resource2 in (IEnumerable<Resource>)missingResources)
					{
						mission.progress.collected -= resource2.amount;
					}
				}
			}
			return mission;
		}

		[Inject]
		protected CityModel _cityModel;
	}
}
