/*
 * Keeps level nodes whose current tier's power-up matches the one given. Any accepts every
 * power-up except None. Other values are mapped to a PowerUpType by QuestConfigHelper and compared
 * for equality.
 */
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
	public class HasPowerupLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly ActivatePowerUpSubQuestType _powerUp;

		public HasPowerupLevelNodeFilter(CityModel cityModel, ActivatePowerUpSubQuestType powerUp)
		{
			_cityModel = cityModel;
			_powerUp = powerUp;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			// The city model's tier is 1-based, so tier 1 reads tiers[0].
			int currentTier = _cityModel.GetCurrentTier(value.path) - 1;

			PowerUpType powerUp = value.tiers[currentTier].powerUpType;

			if(_powerUp == ActivatePowerUpSubQuestType.Any)
			{
				return powerUp != PowerUpType.None;
			}

			return powerUp == QuestConfigHelper.GetPowerUpType(_powerUp);
		}
	}
}
