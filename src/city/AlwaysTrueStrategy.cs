/*
 * Strategy for a quest type chosen by the caller that has no city precondition. CanTrigger and
 * IsActiveQuestPlayableInCity return true, and GetMatchingLevels narrows unlocked level nodes by
 * mastery and tier without reading the quest.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class AlwaysTrueStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;
        
        /// <summary>
        /// One class serves any QuestType, so several instances can exist, one per type passed in.
        /// </summary>
        public AlwaysTrueStrategy(CityModel cityModel, QuestType type) {
            _cityModel = cityModel;
            _type = type;
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var filters = new FilterSet<LevelNodeConfig>();
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            
            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            return result;
        }
        
        /// <summary>
        /// Unlike the other strategies, this skips TypeCheck, so a quest of any type is accepted.
        /// </summary>
        public override bool CanTrigger(Quest quest) {
            return true;
        }

        public override bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress) {
            return true;
        }
    }
}
