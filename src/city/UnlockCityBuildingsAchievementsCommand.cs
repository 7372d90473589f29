/*
 * Execute checks the four building lists of the current city config in turn. It unlocks one
 * achievement for each list that holds at least one built node, and an empty list unlocks nothing.
 */
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Reports the first restaurant, monument and factory built and the first trade made in the
	/// current city.
	/// </summary>
	public class UnlockCityBuildingsAchievementsCommand : BaseCommand
	{
		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IAchievementsService _achievementsService;

		public void Execute()
		{
			CityConfig cityConfig = _cityModel.GetCityConfig();
			// Each check stops at the first built node it finds.
			if (cityConfig.restaurants.Exists(node => _cityModel.IsBuildingBuilt(node.path)))
			{
				_achievementsService.Unlock(AchievementID.BUILD_FIRST_RESTAURANT);
			}
			if (cityConfig.monuments.Exists(node => _cityModel.IsBuildingBuilt(node.path)))
			{
				_achievementsService.Unlock(AchievementID.BUILD_FIRST_MONUMENT);
			}
			if (cityConfig.factories.Exists(node => _cityModel.IsBuildingBuilt(node.path)))
			{
				_achievementsService.Unlock(AchievementID.BUILD_FIRST_FACTORY);
			}
			// A built trader node counts as a trade made.
			if (cityConfig.traders.Exists(node => _cityModel.IsBuildingBuilt(node.path)))
			{
				_achievementsService.Unlock(AchievementID.MAKE_TRADE);
			}
		}
	}
}
