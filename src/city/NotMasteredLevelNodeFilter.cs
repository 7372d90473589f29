/*
 * Keeps level nodes that still have at least one unbeaten tier. Nodes for which the city model
 * reports all tiers beaten are rejected.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class NotMasteredLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public NotMasteredLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			NodePath nodePath = value.path;

			bool allTiersAreBeaten = _cityModel.GetIfAllTiersAreBeaten(nodePath);

			return !allTiersAreBeaten;
		}
	}
}
