/*
 * Keeps level nodes for which the city model reports an uncollected builder on any of the node's
 * tiers. A non-null result counts as a match.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class HasUncollectedBuilderOnAnyTierLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public HasUncollectedBuilderOnAnyTierLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			return _cityModel.GetUncollectedBuilderOnAnyTier(value.path) != null;
		}
	}
}
