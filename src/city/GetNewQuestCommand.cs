/*
 * Picks a random quest of a given difficulty from the configured list, narrowing the candidates
 * through successive preferences. GetQuestFromList first collects the current quests of all
 * difficulties. It then drops candidates that cannot trigger, candidates whose type is active,
 * those whose type and subtype are both active, and the quest now held at this difficulty.
 * PreventEmpty turns each of these filters into a soft one.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    using UnityEngine;
    using System;

    public class GetNewQuestCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected IQuestCityQueries _questQueries { get; set; }

        public Quest Execute(QuestDifficulty difficulty)
        {
            var questConfig = _configService.GetConfig<QuestConfig>();
            List<Quest> quests = questConfig.GetQuests(difficulty);

            var quest = GetQuestFromList(quests, difficulty);
            return quest;
        }

        /// <summary>
        /// Keeps nonEmpty as the last non-empty candidate set. If a filter emptied result, result
        /// is restored from nonEmpty; otherwise nonEmpty is overwritten with result. For example,
        /// if a filter removes all of A, B and C, they are restored; if a filter leaves only C, C
        /// becomes the new fallback.
        /// </summary>
        private void PreventEmpty(List<Quest> result, List<Quest> nonEmpty)
        {
            if (result.Count == 0) result.AddRange(nonEmpty);
            else
            {
                nonEmpty.Clear();
                nonEmpty.AddRange(result);
            }
        }

        private Quest GetQuestFromList(List<Quest> quests, QuestDifficulty currentDifficulty)
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();

            var difficultyList = EnumUtils.GetValues<QuestDifficulty>();
            // This includes the quest at the requested difficulty, so its type also counts as
            // active in the filters below.
            List<SingleQuestProgress> currentQuests = new List<SingleQuestProgress>();
            for (int i = 0; i < difficultyList.Count; i++)
            {
                QuestDifficulty difficulty = difficultyList[i];
                SingleQuestProgress currentQuest = questProgress.GetCurrentQuest(difficulty);
                if (currentQuest != null)
                {
                    currentQuests.Add(currentQuest);
                }
            }

            // Two copies are made, so the filters never modify the configured list passed in.
            List<Quest> result = new List<Quest>(quests);
            List<Quest> nonEmpty = new List<Quest>(quests);

            result.RemoveAll(q => {
                return !_questQueries.CanTrigger(q);
            });
            PreventEmpty(result, nonEmpty);

            // remove the quest types that are currently active
            result.RemoveAll(q => {
                return currentQuests.Exists(c => c.quest.questType == q.questType);
            });
            PreventEmpty(result, nonEmpty);

            // remove the quest subtypes that are currently active
            result.RemoveAll(q => {
                // After a successful type filter this removes nothing. It matters only when the
                // type filter was undone, and then it still excludes exact type-and-subtype
                // matches.
                return currentQuests.Exists(c => c.quest.questType == q.questType && c.quest.subQuestType == q.subQuestType);
            });
            PreventEmpty(result, nonEmpty);

            //Remove the previous quest from the potential quests 
            //(especially useful when the new quest replaces itself)
            var previousQuest = questProgress.GetCurrentQuest(currentDifficulty);
            result.RemoveAll(q => 
            {
                return previousQuest != null && q.questId == previousQuest.quest.questId;
            });
            PreventEmpty(result, nonEmpty);

            // Every surviving candidate is equally likely; Random.Range excludes result.Count.
            var index = UnityEngine.Random.Range(0, result.Count);
            return result[index];
        }

    }
}
