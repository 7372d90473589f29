/*
 * Keeps level nodes whose building is built, is a factory, and has a factory upgrade tier index at
 * or below the given tier. Build state and building type come from the city model. The factory
 * progress comes from the current city progress in the user data.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class IsBuiltFactoryAtMaxUpgradeLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly int _upgradeTier;
		private UserDataModel _userDataModel;

		public IsBuiltFactoryAtMaxUpgradeLevelNodeFilter(
			CityModel cityModel,
			UserDataModel userDataModel,
			int upgradeTier
		)
		{
			_cityModel = cityModel;
			_userDataModel = userDataModel;

			_upgradeTier = upgradeTier;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			NodePath nodePath = value.path;

			if(_cityModel.IsBuildingBuilt(nodePath)
				   && _cityModel.GetBuildingType(nodePath) == BuildingType.Factory)
			{
				IBuildingProgressReadonly factoryBuildingProgress =
					_userDataModel.GetProgress()
						.GetCurrentCityProgress()
						.GetBuildingProgress(nodePath);

				// If building progress or factory progress is missing, the node is rejected rather
				// than dereferenced.
				if(factoryBuildingProgress == null
					   || factoryBuildingProgress.GetFactoryProgress() == null)
				{
					return false;
				}

				IFactoryProgressReadonly factoryProgress =
					factoryBuildingProgress.GetFactoryProgress();

				// With upgradeTier 2, indexes 0, 1 and 2 pass and index 3 fails.
				return factoryProgress.GetUpgradeTierIndex() <= _upgradeTier;
			}

			return false;
		}
	}
}
