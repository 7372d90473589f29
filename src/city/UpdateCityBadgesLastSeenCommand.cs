/*
 * Stores each city badge's current collected count as its last seen value in the current city's
 * progress, using one progress transaction per badge.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UpdateCityBadgesLastSeenCommand : BaseCommand
	{
		[Inject] protected MissionsModel _missionsModel;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected FeatureFlags _featureFlags;

		public void Execute()
		{
			int cityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			foreach (CityBadge badge in _missionsModel.cityBadgeCollection.badges)
			{
				_userDataModel.ModifyProgress(new SetCityBadgeLastSeenCollectedTransaction(cityIndex,
					badge.type, badge.collected));
			}
		}
	}
}
