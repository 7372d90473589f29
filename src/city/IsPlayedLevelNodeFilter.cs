/*
 * Keeps level nodes with at least one beaten tier according to the city model. Nodes that were
 * never beaten are dropped.
 */
using fenlevio.city.config;
using fenlevio.application;

namespace fenlevio.city
{
	public class IsPlayedLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public IsPlayedLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			int tiersBeaten = _cityModel.GetTiersBeaten(value.path);
			
			return tiersBeaten > 0;
		}
	}
}
