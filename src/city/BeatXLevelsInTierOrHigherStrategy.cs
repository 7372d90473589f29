/*
 * Strategy for quests to beat a number of levels at a given tier or higher. CanTrigger sums, over
 * every level node, how many qualifying tier wins are still available given the tiers already
 * beaten, and compares the total with the needed amount. GetMatchingLevels keeps unlocked nodes
 * and adds tier filters in an order that starts with the quest's own tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class BeatXLevelsInTierOrHigherStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;
        
        public BeatXLevelsInTierOrHigherStrategy(CityModel cityModel) {
            _cityModel = cityModel;
            _type = QuestType.BeatXLevelsInTierOrHigher;
        }

        public override bool CanTrigger(Quest quest) {
            if (!TypeCheck(quest)) {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }
            
            // The sub-quest enum is cast to its underlying int, and that value is what the formula
            // in AchievablePointsForUnlockedTier uses as the objective tier.
            return IsBeatTierObjectivePossible(quest.neededAmountX, (int)quest.GetSubQuestType<BeatLevelTierSubQuestType>());
        }
        
        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var filters = new FilterSet<LevelNodeConfig>();
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new NotMasteredLevelNodeFilter(_cityModel).AllowEmptyResult());

            var subQuestString = quest.subQuestType;
            var subQuestEnum = EnumUtils.GetEnum<BeatLevelTierSubQuestType>(subQuestString);

            // Tier3 adds the tier filters in the order 3, 2, 1. Tier2 uses 2, 3, 1. Tier1 and any
            // other value use 1, 2, 3.
            switch (subQuestEnum) {
                case BeatLevelTierSubQuestType.Tier3:
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
                    break;
                case BeatLevelTierSubQuestType.Tier2:
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
                    break;
                case BeatLevelTierSubQuestType.Tier1:
                default:
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
                    filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
                    break;
            }

            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            return result;
        }

        /// <summary>
        /// Walks nodes from last to first and returns true as soon as the running total reaches
        /// amountNeeded. If the list is empty, it returns false.
        /// </summary>
        private bool IsBeatTierObjectivePossible(int amountNeeded, int beatTierObjective) {
            var nodeConfigs = _cityModel.GetCityConfig().levelNodes;
            int amountPossibleGained = 0;

            // If amountNeeded is zero or less, the first node already satisfies the check.
            for (int i = nodeConfigs.Count - 1; i >= 0; i--) {
                NodePath path = nodeConfigs[i].path;
                int unlockedTier = _cityModel.GetTiersBeaten(path);
                amountPossibleGained += AchievablePointsForUnlockedTier(unlockedTier, beatTierObjective);

                if (amountPossibleGained >= amountNeeded) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// For example, objective 2 with 1 tier beaten gives 4 - 2 - max(0, 0) = 2, and with 2
        /// beaten gives 4 - 2 - 1 = 1.
        /// </summary>
        public int AchievablePointsForUnlockedTier(int unlockedTier, int beatTierObjective) {
            return 4 - beatTierObjective - Math.Max(0, unlockedTier - beatTierObjective + 1);
        }
    }
}
