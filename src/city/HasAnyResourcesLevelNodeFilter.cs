/*
 * Keeps level nodes whose current tier rewards at least one of the given resource types. The
 * rewards come from the city model, looked up by the node path and its current tier.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class HasAnyResourcesLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly IEnumerable<Resource.Type> _missingResourceTypes;

		public HasAnyResourcesLevelNodeFilter(
			CityModel cityModel,
			IEnumerable<Resource.Type> missingResourceTypes
		)
		{
			_cityModel = cityModel;
			_missingResourceTypes = missingResourceTypes;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			NodePath nodePath = value.path;
			int currentTierIndex = _cityModel.GetCurrentTier(nodePath);

			List<Resource.Type> availableResourcesTypes =
				_cityModel.GetResourceRewardTypes(new TierPath(nodePath, currentTierIndex));

			// Returns true at the first match, so an empty list rejects every node. With the list
			// {X, Y} and rewards {Y}, the node passes.
			foreach(Resource.Type resourceType in _missingResourceTypes)
			{
				if(availableResourcesTypes.Contains(resourceType))
				{
					return true;
				}
			}

			return false;
		}
	}
}
