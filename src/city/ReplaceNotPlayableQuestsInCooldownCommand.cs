/*
 * Swaps out waiting quests that have become unplayable. It looks at each current quest that was
 * started in the city the user is in now and whose wait time is still running, and checks whether
 * that quest can trigger. If it cannot, a new quest of the same difficulty is chosen, given a
 * freshly rolled and filtered reward set, and registered with the old quest's start time. It runs
 * only when quests exist.
 */
using fenlevio.application;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ReplaceNotPlayableQuestsInCooldownCommand : BaseCommand
    {
        [Inject]
        protected IQuestCityQueries _questCityQueries { get; set; }

        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected IDateTimeService _dateTimeService { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        public void Execute() {
            if (_questCityQueries.HasQuests()) {
                IUserProgressReadonly userProgress = _userDataModel.GetProgress();
                IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
                IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();
                int currentCity = userProgress.GetWorldProgress().GetCurrentCity();

                foreach (var questEntry in currentQuests) {
                    var singleQuestProgress = questEntry.Value;
                    // Quests started in another city are left alone, as are quests whose remaining
                    // wait time has reached zero.
                    int seenInCity = singleQuestProgress.startedInCity;
                    if (currentCity == seenInCity) {
                        var remainingWaitTime = _questCityQueries.GetRemainingWaitTime(singleQuestProgress);
                        if (remainingWaitTime.TotalSeconds > 0) {
                            bool isPlayable = _questCityQueries.CanTrigger(singleQuestProgress.quest);
                            
                            if (!isPlayable) {
                                var difficulty = singleQuestProgress.difficulty;

                                // GetNewQuestCommand also filters by CanTrigger, so it prefers a
                                // playable replacement whenever one exists.
                                var newQuest = _commandFactory.Get<GetNewQuestCommand>().Execute(difficulty);
                                if (newQuest != null) {
                                    var questConfig = _configService.GetConfig<QuestConfig>();
                                    string questRewardId = questConfig.GetRandomRewardForDifficulty(difficulty);
                                    var rewards = questConfig.GetRewards(questRewardId);
                                    var q = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                                    List<RewardItemConfig> result = q.Execute(rewards);

                                    // Unlike the startup path, the replaced entry's startTime is
                                    // passed into the transaction rather than left out.
                                    var registerQuestTransaction = new RegisterQuestTransaction(
                                        newQuest, difficulty, questConfig, _dateTimeService, result, singleQuestProgress.startTime);
                                    _userDataModel.ModifyProgress(registerQuestTransaction);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
