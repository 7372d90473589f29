/*
 * Keeps level nodes that the city model reports as unlocked, passing each node's path straight to
 * that check.
 */
using fenlevio.city.config;
using fenlevio.application;

namespace fenlevio.city
{
	public class IsUnlockedLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public IsUnlockedLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			return _cityModel.IsLevelUnlocked(value.path);
		}
	}
}
