/*
 * Keeps only level nodes whose current tier matches the tier given at construction. The city model
 * supplies the current tier for each node's path.
 */
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class CurrentTierLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly int _currentTier;

		public CurrentTierLevelNodeFilter(
			CityModel cityModel,
			int currentTier
		)
		{
			_cityModel = cityModel;
			_currentTier = currentTier;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			NodePath nodePath = value.path;
			int currentTier = _cityModel.GetCurrentTier(nodePath);

			return currentTier == _currentTier;
		}
	}
}
