/*
 * Replaces the quest at one difficulty with a newly chosen one and reports whether it did. It
 * returns true only when the quest feature flag is on, the current quest's start time lies before
 * the monotonic now, and GetNewQuestCommand returns a quest. In that case the old quest is tracked
 * as aborted, and a new reward set is rolled and filtered before registering. Every other case
 * returns false, with an error or warning logged when the flag is on.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ReplaceQuestCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected IDateTimeService _dateTimeService { get; set; }

        [Inject]
        protected FeatureFlags _featureFlags { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        public bool Execute(QuestDifficulty difficulty)
        {
            // Monotonic time is used for the comparison, so a start time that is still in the
            // future blocks the replacement.
            var now = _dateTimeService.Now(DateTimeType.Monotonic);

            if (_featureFlags.quests)
            {
                var userProgress = _userDataModel.GetProgress();
                IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
                SingleQuestProgress currentQuest = questProgress.GetCurrentQuest(difficulty);
                QuestConfig questConfig = _configService.GetConfig<QuestConfig>();

                // A quest whose start time has not passed is refused with a warning about skipping
                // a waiting quest.
                if (currentQuest.startTime < now)
                {
                    var newQuest = _commandFactory.Get<GetNewQuestCommand>().Execute(difficulty);
                    if (newQuest != null)
                    {
                        _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.AbortQuest, currentQuest);

                        string questRewardId = questConfig.GetRandomRewardForDifficulty(difficulty);
                        var rewards = questConfig.GetRewards(questRewardId);
                        var q = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                        var result = q.Execute(rewards);

                        // The trailing false goes to the transaction. ClaimQuestRewardsCommand
                        // calls this command after a quest is finished.
                        var registerQuestTransaction = new RegisterQuestTransaction(newQuest, difficulty, questConfig, _dateTimeService, result, false);
                        _userDataModel.ModifyProgress(registerQuestTransaction);
                        return true;
                    }
                    else
                    {
                        SBDebug.LogError("Not Enough quests for difficulty " + difficulty.ToString());
                    }
                }
                else
                {
                    SBDebug.LogWarning("Tried to skip waiting quest");
                }
            }

            return false;
        }
    }
}
