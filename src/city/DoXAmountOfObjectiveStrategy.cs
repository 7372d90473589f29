/*
 * Finds level nodes for a quest about completing an objective type. The sub-quest string is parsed
 * into an ObjectiveType, and the city's level nodes are filtered by unlocked state, presence of
 * that objective, current tier 1 to 3 and not being mastered. CanTrigger accepts the quest when at
 * least one level matches.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.city
{
    public class DoXAmountOfObjectiveStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;
        private readonly ConfigService _configService;

        public DoXAmountOfObjectiveStrategy(
            CityModel cityModel,
            ConfigService configService
        )
        {
            _cityModel = cityModel;
            _configService = configService;
            // The type checked by the base TypeCheck in CanTrigger.
            _type = QuestType.DoXAmountOfObjective;
        }

        public override bool CanTrigger(Quest quest)
        {
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }

            List<LevelNodeConfig> filterResult = GetMatchingLevels(quest);
            // Unlike the base, a single matching level is enough, whatever neededAmountX is.
            return (filterResult != null) && (filterResult.Count > 0);
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
            string subQuestType = quest.subQuestType; // is string but should be ObjectiveType
            // The sub-quest string must name an ObjectiveType member for the objective filter to
            // match.
            var enumObjectiveType = EnumUtils.GetEnum<ObjectiveType>(subQuestType);

            var builder = new FilterSet<LevelNodeConfig>();
            
            // unlocked
            builder.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            
            // has objective of type 
            builder.Add(new HasObjectiveLevelNodeFilter(_cityModel, _configService, enumObjectiveType).AllowEmptyResult());
            
            // not mastered and current tier (1-3)
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            builder.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            
            FilterSet<LevelNodeConfig> filter = builder;
            
            // The filters run over every level node in the city config.
            List<LevelNodeConfig> filterResult = filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);

            return filterResult;
        }
    }
}
