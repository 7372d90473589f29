/*
 * Keeps level nodes that have a monument config in the city config and whose building the city
 * model reports as not yet built.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class HasAvailableUnbuiltMonumentLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public HasAvailableUnbuiltMonumentLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			NodePath nodePath = value.path;

			MonumentNodeConfig monumentNodeConfig = _cityModel.GetCityConfig().GetMonumentNodeConfig(nodePath);

			// A node without a monument config is rejected before its build state is checked.
			if(monumentNodeConfig != null)
			{
				bool isBuildingBuilt = _cityModel.IsBuildingBuilt(nodePath);

				return !isBuildingBuilt;
			}

			return false;
		}
	}
}
