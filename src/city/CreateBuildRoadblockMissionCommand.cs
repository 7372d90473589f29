/*
 * Builds a BuildRoadblock mission at the last unlocked main-branch level, with progress as
 * builders collected against builders needed for that node. When the city model finds no blocking
 * node there, it logs an error and returns null. Only the blocker's presence is checked, not its
 * kind.
 */
using System;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateBuildRoadblockMissionCommand : BaseCommand
	{
		public CreateBuildRoadblockMissionCommand()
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
					type = Mission.Type.BuildRoadblock,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.target = lastUnlockedMainBranchLevelPath;
				mission.progress.collected = this._cityModel.GetAmountOfBuildersCollectedForBuilding(lastUnlockedMainBranchLevelPath);
				mission.progress.needed = this._cityModel.GetAmountOfBuildersNeededForBuilding(lastUnlockedMainBranchLevelPath);
			}
			return mission;
		}

		[Inject]
		protected CityModel _cityModel;
	}
}
