/*
 * Redraws the city map by passing the city model, the inventory, the coffee rush progress and the
 * lowest time-locked segment seen to the city engine. DailyChallengeController runs this command
 * when a challenge expires.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UpdateCityMapCommand : BaseCommand
	{
		[Inject]
		protected ICityEngine _cityEngine;
		[Inject]
		protected CityModel _cityModel;
		[Inject]
		protected UserDataModel _userDataModel;

		public void Execute()
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			ICoffeeRushProgress coffeeRushProgress = progress.GetCoffeeRushProgress();
			TimeLockedLevelsSegment lowestSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();

			_cityEngine.UpdateCity(_cityModel, _userDataModel.GetInventory(), lowestSegment, coffeeRushProgress);
		}
	}
}
