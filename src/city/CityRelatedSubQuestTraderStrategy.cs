/*
 * Decides whether the trader sub-quest of the city-related quest type can be offered. It counts
 * the traders in the city config whose building is not built yet but whose level is unlocked.
 * CanTrigger needs at least neededAmountX such traders, while a quest that is already active needs
 * only one. GetMatchingLevels returns at most the first open trader's level node. The "show me"
 * result points the player to a trader rather than a level.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using ResultType = fenlevio.city.QuestProgressDialogRoot.ResultType;

namespace fenlevio.city
{
    public class CityRelatedSubQuestTraderStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;

        public CityRelatedSubQuestTraderStrategy(
            CityModel cityModel)
        {
            _cityModel = cityModel;
            // Sets the type that the base TypeCheck compares against; CanTrigger rejects quests of
            // any other type.
            _type = QuestType.DoXTimesCityRelated;
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
            var subQuestType = quest.GetSubQuestType<CityRelatedSubQuestType>();
            if (subQuestType != CityRelatedSubQuestType.Trader)
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                // Another sub-quest type yields null rather than an empty list, and callers that
                // check for null treat it as no match.
                return null;
            }

            List<NodePath> traderPaths = GetOpenTradersList(_cityModel);
            if (traderPaths != null && traderPaths.Count > 0)
            {
                // Only the first open trader, in city config order, is offered even when several
                // are open.
                var p = traderPaths[0];
                LevelNodeConfig lc = _cityModel.GetLevelNodeConfig(p);

                var result = new List<LevelNodeConfig>();
                result.Add(lc);
                return result;
            }

            return new List<LevelNodeConfig>();
        }

        private bool IsQuestPlayableForRemainingAmount(Quest quest, int remainingAmount)
        {
            var subQuestType = quest.GetSubQuestType<CityRelatedSubQuestType>();
            if (subQuestType != CityRelatedSubQuestType.Trader)
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType + ", subquest: " + quest.subQuestType);
                return false;
            }

            // For example, neededAmountX 3 with 2 open traders gives false.
            return CountOpenTraders(_cityModel) >= remainingAmount;
        }

        public override bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress)
        {
            // An active quest only needs one open trader left to stay playable.
            return IsQuestPlayableForRemainingAmount(questProgress.quest, 1);
        }

        public override bool CanTrigger(Quest quest)
        {
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);
                return false;
            }

            return IsQuestPlayableForRemainingAmount(quest, quest.neededAmountX);
        }

        private List<NodePath> GetOpenTradersList(CityModel cityModel)
        {
            var paths = new List<NodePath>();

            List<TraderNodeConfig> traders = cityModel.GetCityConfig().traders;
            foreach (TraderNodeConfig trader in traders)
            {
                // A trader counts as open only while its level is unlocked and its building is not
                // yet built, so building it removes it from the list.
                if (!cityModel.IsBuildingBuilt(trader.path) && cityModel.IsLevelUnlocked(trader.path))
                {
                    paths.Add(trader.path);
                }
            }

            return paths;
        }

        private int CountOpenTraders(CityModel cityModel)
        {
            return GetOpenTradersList(cityModel).Count;
        }

        public override ResultType GetShowMeType(Quest quest)
        {
            return ResultType.Trader;
        }
    }
}
