/*
 * Copies the last server time checked for time-locked monuments from user progress into the city
 * model, so the city reads the same timestamp that progress holds.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UpdateServerTimeInCityModelCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CityModel _cityModel;

		public void Execute()
		{
			DateTime lastCheckedServerTime = _userDataModel.GetProgress().GetTimeLockedLevelsProgress().GetLastServerTimeCheckedForTimeLockedMonuments();
			_cityModel.UpdateLastServerTimeCheckedForTimeLockedMonuments(lastCheckedServerTime);
		}
	}
}
