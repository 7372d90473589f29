/*
 * Builds a BuildMonument mission at the last unlocked main-branch level. If the city model reports
 * no blocking node there, it logs an error and returns null. Progress is counted in resource units
 * of the monument's build price rather than in builders.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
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
			if (blockingNodeAt == null)
			{
				SBDebug.LogError("Build blocker mission requires a blocker at latest level", new object[]
				{
					lastUnlockedMainBranchLevelPath.ToString()
				});
			}
			else
			{
				mission = new Mission
				{
					type = Mission.Type.BuildMonument,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.target = lastUnlockedMainBranchLevelPath;
				CityConfig cityConfig = this._cityModel.GetCityConfig();
				MonumentNodeConfig monumentNodeConfig = cityConfig.GetMonumentNodeConfig(lastUnlockedMainBranchLevelPath);
				// Without a monument config at that path, the mission is still returned, with
				// progress left as created.
				if (monumentNodeConfig != null)
				{
					ResourceCollection buildPrice = monumentNodeConfig.GetBuildPrice();
					IResourceCollectionReadonly resources = this._cityModel.GetResources();
					IResourceCollectionReadonly missingResources = resources.GetMissingResources(buildPrice);
					foreach (Resource resource in buildPrice)
					{
						mission.progress.needed += resource.amount;
					}
					// Collected is the price total minus what the player still lacks. Example: a
					// price of 30 and 20 units, with 5 of the second type missing, gives needed 50
					// and collected 45.
					mission.progress.collected = mission.progress.needed;
					foreach (Resource missingResource in missingResources)
					{
						mission.progress.collected -= missingResource.amount;
					}
				}
			}
			return mission;
		}

		[Inject]
		protected CityModel _cityModel;
	}
}
