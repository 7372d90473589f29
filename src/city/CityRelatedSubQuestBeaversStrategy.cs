/*
 * Strategy for the Beavers sub-quest of DoXTimesCityRelated, which QuestController advances on
 * collectBuilderSignal. Each entry point checks the sub-quest is Beavers; if not, it logs a
 * warning and returns null or false. Playability counts unlocked level nodes with an uncollected
 * builder on any tier. CanTrigger needs that count to reach the quest's needed amount, while an
 * active quest needs just one. GetMatchingLevels further narrows to nodes with a builder on their
 * current tier.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class CityRelatedSubQuestBeaversStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;
        
        public CityRelatedSubQuestBeaversStrategy(CityModel cityModel) {
            _cityModel = cityModel;
            _type = QuestType.DoXTimesCityRelated;
        }
        
        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            // Several strategies share DoXTimesCityRelated, so a type check alone cannot tell them
            // apart; this sub-quest switch does.
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Beavers:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return null;
            }
            
            var filters = new FilterSet<LevelNodeConfig>();
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new HasUncollectedBuilderOnAnyTierLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            filters.Add(new HasUncollectedBuilderOnCurrentTierLevelNodeFilter(_cityModel).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
            filters.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            return result;
        }

        /// <summary>
        /// Each surviving node counts once. For example, a quest needing 3 with builders left on
        /// only 2 nodes cannot trigger.
        /// </summary>
        private bool IsQuestPlayableForRemainingAmount(Quest quest, int remainingAmount) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Beavers:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return false;
            }
            
            var filters = new FilterSet<LevelNodeConfig>();
            // Unlike GetMatchingLevels, this filter set has no current-tier filters, so a builder
            // on any tier of a node makes it count.
            filters.Add(new HasUncollectedBuilderOnAnyTierLevelNodeFilter(_cityModel).AllowEmptyResult());
            filters.Add(new NotMasteredLevelNodeFilter(_cityModel).PreventEmptyResult());
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);

            int resultCount = result.Count;
            
            return resultCount >= remainingAmount;
        }
        
        public override bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress) {
            // An active quest stays playable while at least one more collection is possible.
            var remainingAmount = 1;
            return IsQuestPlayableForRemainingAmount(questProgress.quest, remainingAmount);
        }
        
        public override bool CanTrigger(Quest quest) 
        {
            if (!TypeCheck(quest)) 
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }
            // The needed amount, not the remaining amount, is compared here, so the whole quest
            // must fit in the city before it can start.
            return IsQuestPlayableForRemainingAmount(quest, quest.neededAmountX);
        }
        
        /// <summary>
        /// The "show me" target for this sub-quest is a level.
        /// </summary>
        public override QuestProgressDialogRoot.ResultType GetShowMeType(Quest quest) {
            return QuestProgressDialogRoot.ResultType.Level;
        }
    }
}
