/*
 * Base for strategies that decide, per quest type, whether a quest can be offered and which levels
 * suit it. Each subclass sets _type in its constructor, and TypeCheck compares the quest's type
 * with it. By default a quest triggers when at least neededAmountX levels match, an active quest
 * stays playable while one level matches, and "show me" points to a level.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using ResultType = fenlevio.city.QuestProgressDialogRoot.ResultType;


namespace fenlevio.city
{

    public abstract class QuestStrategyBase
    {
        /// <summary>
        /// Must be set by every subclass constructor; otherwise TypeCheck compares against the enum
        /// default.
        /// </summary>
        protected QuestType _type;

        public QuestStrategyBase()
        {
        }

        public virtual bool IsActiveQuestPlayableInCity(SingleQuestProgress questProgress)
        {
            List<LevelNodeConfig> filterResult = GetMatchingLevels(questProgress.quest);
            return (filterResult != null) && (filterResult.Count > 0);
        }

        public virtual bool CanTrigger(Quest quest)
        {
            if (!TypeCheck(quest))
            {
                SBDebug.LogWarning("Wrong Strategy for quest: " + quest.questType);

                return false;
            }

            List<LevelNodeConfig> filterResult = GetMatchingLevels(quest);
            // For example, neededAmountX 3 with 2 matching levels gives false.
            return (filterResult != null) && (filterResult.Count >= quest.neededAmountX);
        }

        public abstract List<LevelNodeConfig> GetMatchingLevels(Quest quest);

        /**
         * check the right type of strategy
         */
        public bool TypeCheck(Quest quest)
        {
            if (quest.GetQuestType() != _type)
            {
                return false;
            }

            return true;
        }

        public virtual ResultType GetShowMeType(Quest quest)
        {
            return ResultType.Level;
        }
    }
}
