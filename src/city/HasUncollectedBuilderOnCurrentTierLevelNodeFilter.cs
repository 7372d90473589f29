/*
 * Keeps level nodes that have an uncollected builder at the tier the city model reports as
 * current.
 */
using System;
using fenlevio.city.config;
using fenlevio.application;

namespace fenlevio.city
{
	public class HasUncollectedBuilderOnCurrentTierLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public HasUncollectedBuilderOnCurrentTierLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			int currentVisitedTier = _cityModel.GetCurrentTier(value.path);
			// The tier from GetCurrentTier goes into the TierPath unchanged, as the resource
			// filters also do.
			TierPath tierPath = new TierPath(value.path, currentVisitedTier);

			return _cityModel.GetUncollectedBuilderAtTier(tierPath) != null;
		}
	}
}
