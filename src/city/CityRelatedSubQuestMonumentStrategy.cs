/*
 * Strategy for the Monument sub-quest of DoXTimesCityRelated, advanced by buildMonumentSignal.
 * Playability counts monuments in the city config that are not yet built. CanTrigger needs that
 * count to reach the quest's needed amount, while an active quest needs at least one. The matching
 * level is the single last unlocked main-branch level, and GetShowMeType uses it to choose between
 * a blocker node and a level.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class CityRelatedSubQuestMonumentStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;

        public CityRelatedSubQuestMonumentStrategy(CityModel cityModel) {
            _cityModel = cityModel;
            _type = QuestType.DoXTimesCityRelated;
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Monument:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return null;
            }

            // After the guard, the list holds exactly this one node, with no mastery or tier
            // filtering.
            var levelNodePath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            var nodeConfig = _cityModel.GetLevelNodeConfig(levelNodePath);
            var result = new List<LevelNodeConfig>();
            result.Add(nodeConfig);
            return result;
        }

        private bool IsQuestPlayableForRemainingAmount(Quest quest, int remainingAmount) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Monument:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return false;
            }

            return CountUnbuiltMonuments(_cityModel) >= remainingAmount;
        }

        public override bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress) {
            var remainingAmount = 1;
            return IsQuestPlayableForRemainingAmount(questProgress.quest, remainingAmount);
        }

        public override bool CanTrigger(Quest quest) {
            if (!TypeCheck(quest)) {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }
            return IsQuestPlayableForRemainingAmount(quest, quest.neededAmountX);
        }

        /// <summary>
        /// For example, a config with 3 monuments of which 1 is built gives 2, so a quest needing 3
        /// cannot trigger.
        /// </summary>
        private int CountUnbuiltMonuments(CityModel cityModel) {
            int result = 0;
            var monuments = cityModel.GetCityConfig().monuments;
            foreach (var monument in monuments) {
                if (!cityModel.IsBuildingBuilt(monument.path)) {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns BlockerNode only when a valid first unbuilt blocker exists, its path equals the
        /// last unlocked main-branch level, and at least one tier of that level is beaten. Any
        /// other case, including a null or empty list, returns Level.
        /// </summary>
        public override QuestProgressDialogRoot.ResultType GetShowMeType(Quest quest) {
            var list = GetMatchingLevels(quest);
            if (list != null && list.Count > 0) {
                var path = list[0].path;
                var firstBlocker = _cityModel.FindFirstUnbuiltBlocker();
                if (firstBlocker.IsValid()) {
                    // Path equality here decides whether the monument is the next thing blocking
                    // progress.
                    bool isNextBuildingMonument = path.Equals(firstBlocker);
                    bool isMonumentTierRevealed = _cityModel.GetTiersBeaten(path) > 0;
                    if (isNextBuildingMonument) {
                        if (isMonumentTierRevealed) {
                            return QuestProgressDialogRoot.ResultType.BlockerNode;
                        }
                    }
                }
            }
            return QuestProgressDialogRoot.ResultType.Level;
        }
    }
}
