/*
 * Builds a BeatNextLevel mission that targets the last unlocked main-branch level from the city
 * model, copying bucket and priority from the config. It always returns a new mission and never
 * returns null.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateBeatNextLevelMissionCommand : BaseCommand
	{
		public CreateBeatNextLevelMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config)
		{
			NodePath lastUnlockedMainBranchLevelPath = this._cityModel.GetLastUnlockedMainBranchLevelPath();
			Mission result;
			Mission mission = new Mission
			{
				type = Mission.Type.BeatNextLevel,
				bucket = config.bucket,
				priority = config.priority
			};
			mission.target = lastUnlockedMainBranchLevelPath;
			result = mission;
			return result;
		}

		[Inject]
		protected CityModel _cityModel;
	}
}
