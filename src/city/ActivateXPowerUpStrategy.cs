/*
 * Quest strategy for ActivateXPowerUp. It selects level nodes for the quest's power-up and lets
 * the quest trigger only when that selection is non-empty. The sub-quest string is parsed to
 * ActivatePowerUpSubQuestType, and a FilterSet then narrows the city config's level nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class ActivateXPowerUpStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;
        
        public ActivateXPowerUpStrategy(CityModel cityModel) {
            _cityModel = cityModel;
            _type = QuestType.ActivateXPowerUp;
        }

        /// <summary>
        /// A quest of another type logs a warning and returns false. Otherwise the result reuses
        /// GetMatchingLevels, and a null or empty list means it cannot trigger.
        /// </summary>
        public override bool CanTrigger(Quest quest) {
            if (!TypeCheck(quest)) {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }
            
            var matchingLevels = GetMatchingLevels(quest);
            return matchingLevels != null && matchingLevels.Count > 0;
        }
        
        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var subQuestString = quest.subQuestType;
            var subQuestEnum = EnumUtils.GetEnum<ActivatePowerUpSubQuestType>(subQuestString);
            
            // The unlocked and power-up filters are added with AllowEmptyResult, while the tier
            // and mastery filters use PreventEmptyResult.
            var filters = new FilterSet<LevelNodeConfig>();
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new HasPowerupLevelNodeFilter(_cityModel, subQuestEnum).AllowEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            filters.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            return result;
        }
    }
}
