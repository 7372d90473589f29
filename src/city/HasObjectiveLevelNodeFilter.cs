/*
 * Keeps level nodes whose current tier's level maps to the objective type given at construction.
 * The level name starts as the tier config's level definition name. An enabled override from the
 * content overrides config can replace it. The objective type is then derived from the resulting
 * name.
 */
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
	public class HasObjectiveLevelNodeFilter : BaseFilter<LevelNodeConfig>
	{
		private readonly CityModel _cityModel;
		private readonly ActivatePowerUpSubQuestType _powerUp;
		private readonly ConfigService _configService;
		private readonly ObjectiveType _objectiveType;

		public HasObjectiveLevelNodeFilter(
			CityModel cityModel,
			ConfigService configService,
			ObjectiveType objectiveType
		)
		{
			_cityModel = cityModel;
			_configService = configService;
			_objectiveType = objectiveType;
		}

		protected override bool Predicate(LevelNodeConfig value)
		{
			string levelName = GetOverridenName(value);
			ObjectiveType objectiveType = ObjectiveTypeHelper.GetObjectiveTypeByLevelName(levelName);

			return objectiveType == _objectiveType;
		}

		private string GetOverridenName(LevelNodeConfig value)
		{
			// The city model's tier is 1-based. It is reduced by 1 to index tiers and restored
			// with +1 when building the TierPath for the override lookup.
			int currentTier = _cityModel.GetCurrentTier(value.path) - 1;

			string levelName = value.tiers[currentTier].levelDefinitionName;
			TierPath tierPath = new TierPath(value.path, currentTier + 1);
			LevelTierOverrides levelTierOverrides =
				_configService
					.GetConfig<ContentOverridesConfig>()
					.GetLevelTierOverridesAtPath(tierPath);

			// The override applies only when it exists, has a level name, is enabled, and its
			// value does not start with "!!!JSON2:". Otherwise the tier's own level name is kept.
			if(levelTierOverrides != null
				   && levelTierOverrides.levelName != null)
			{
				string overridenLevelName = levelTierOverrides.levelName.value;

				if(levelTierOverrides.levelName.isEnabled
					   && !overridenLevelName.StartsWith("!!!JSON2:"))
				{
					levelName = overridenLevelName;
				}
			}

			return levelName;
		}
	}
}
