/*
 * Builds a GoToCity mission toward the newest unlocked city, but only when the player is in an
 * earlier city and that index does not exceed the last city index; otherwise it returns null.
 * Example: current city 2, 3 unlocked and last index 5 give a target of NodePath(3, 1, 1).
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateGoToCityMissionCommand : BaseCommand
	{
		public CreateGoToCityMissionCommand()
		{
		}

		public Mission Execute(MissionConfig config)
		{
			Mission mission = null;
			IWorldProgressReadonly worldProgress = this._userDataModel.GetProgress().GetWorldProgress();
			int currentCity = worldProgress.GetCurrentCity();
			int citiesUnlocked = worldProgress.GetCitiesUnlocked();
			int lastCityIndex = this._contentService.GetWorldCities().GetLastCityIndex();
			if (currentCity < citiesUnlocked && citiesUnlocked <= lastCityIndex)
			{
				mission = new Mission
				{
					type = Mission.Type.GoToCity,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.target = new NodePath(citiesUnlocked, 1, 1);
			}
			return mission;
		}

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ContentService _contentService;
	}
}
