/*
 * Keeps level nodes whose current tier config carries a power-up other than None or SuppressSpawn.
 */
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
	public class HasCompanionBoostLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;

		public HasCompanionBoostLevelNodeFilter(CityModel cityModel)
		{
			_cityModel = cityModel;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			// The city model's tier is treated as 1-based here, so tier 1 reads tiers[0].
			int currentTier = _cityModel.GetCurrentTier(value.path) - 1;

			PowerUpType powerUp = value.tiers[currentTier].powerUpType;

			return powerUp != PowerUpType.SuppressSpawn
				   && powerUp != PowerUpType.None;
		}
	}
}
