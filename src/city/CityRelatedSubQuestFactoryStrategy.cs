/*
 * Strategy for the Factory sub-quest of DoXTimesCityRelated, advanced by upgradeFactorySignal.
 * Capacity is the total of remaining upgrades over built factory buildings, read from the user's
 * current city progress. CanTrigger needs that total to reach the quest's needed amount, while an
 * active quest needs at least one. Non-Factory sub-quests log a warning and return null or false.
 * GetMatchingLevels narrows unlocked level nodes with two factory-upgrade filters, and
 * GetShowMeType points at a factory.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using BuildingType = fenlevio.city.BuildingType;
using UserDataModel = fenlevio.application.UserDataModel;

namespace fenlevio.city {
    public class CityRelatedSubQuestFactoryStrategy : QuestStrategyBase {
        private readonly CityModel _cityModel;
        private readonly UserDataModel _userDataModel;

        public CityRelatedSubQuestFactoryStrategy(CityModel cityModel, UserDataModel userDataModel) {
            _cityModel = cityModel;
            _userDataModel = userDataModel;
            _type = QuestType.DoXTimesCityRelated;
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Factory:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return null;
            }
            
            // All three filters use PreventEmptyResult, and the two factory filters differ only in
            // their last argument, 1 then 0.
            var filters = new FilterSet<LevelNodeConfig>();
            filters.Add(new IsUnlockedLevelNodeFilter(_cityModel).PreventEmptyResult());
            filters.Add(new IsBuiltFactoryAtMaxUpgradeLevelNodeFilter(_cityModel, _userDataModel, 1).PreventEmptyResult());
            filters.Add(new IsBuiltFactoryAtMaxUpgradeLevelNodeFilter(_cityModel, _userDataModel, 0).PreventEmptyResult());
            
            var result = filters.GetFilterResult(_cityModel.GetCityConfig().levelNodes);
            return result;
        }
    
        private bool IsQuestPlayableForRemainingAmount(Quest quest, int remainingAmount) {
            var subQuestEnum = quest.GetSubQuestType<CityRelatedSubQuestType>();
            switch (subQuestEnum) {
                case CityRelatedSubQuestType.Factory:
                    // pass
                    break;
                default:
                    SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                    return false;
            }
            
            return CountRemainingFactoryUpgrades(_userDataModel) >= remainingAmount;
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
            // Compares the needed amount, so a quest needing 5 upgrades is refused when only 4
            // remain across all factories.
            return IsQuestPlayableForRemainingAmount(quest, quest.neededAmountX);
        }

        /// <summary>
        /// Only built buildings of type Factory contribute. For example, two built factories with 2
        /// and 1 upgrades left give 3.
        /// </summary>
        private int CountRemainingFactoryUpgrades(UserDataModel userDataModel) {
            int result = 0;
            var paths = _cityModel.GetBuildingsPaths();
            foreach (var path in paths) {
                if (_cityModel.IsBuildingBuilt(path) && _cityModel.GetBuildingType(path) == BuildingType.Factory) {
                    var buildingProgress = userDataModel.GetProgress().GetCurrentCityProgress().GetBuildingProgress(path);
                    // On missing progress the loop breaks instead of skipping that factory, so
                    // later paths are not counted and the partial sum is returned.
                    if (buildingProgress == null || buildingProgress.GetFactoryProgress() == null ) {
                        SBDebug.LogError("Invalid factory state, it's not built yet", path.ToString());
                        break;
                    }
                    var factoryProgress = buildingProgress.GetFactoryProgress();
                    result += factoryProgress.GetRemainingUpgrades();
                }
            }
            return result;
        }
        
        public override QuestProgressDialogRoot.ResultType GetShowMeType(Quest quest) {
            return QuestProgressDialogRoot.ResultType.Factory;
        }
    }
}
