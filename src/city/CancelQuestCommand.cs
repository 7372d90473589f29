/*
 * Replaces the current quest of one difficulty with a new quest, but only while the quests feature
 * flag is on. It reads monotonic time and compares it with the current quest's start time. It then
 * asks GetNewQuestCommand for a replacement, records an abort for the old quest, and picks a
 * random reward filtered by CalculateAvailableRewardItemCommand. Everything is committed through
 * one RegisterQuestTransaction.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CancelQuestCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected ConfigService _configService;

        public bool Execute(QuestDifficulty difficulty)
        {
            var time = _dateTimeService.Now(DateTimeType.Monotonic);
            if (_featureFlags.quests)
            {
                var userProgress = _userDataModel.GetProgress();
                var questProgress = userProgress.GetQuestProgress();
                var questProgressOfDifficulty = questProgress.GetCurrentQuest(difficulty);
                var questConfig = _configService.GetConfig<QuestConfig>();
                // True only when the start time is strictly earlier than now; an equal or later
                // start time takes the warning branch.
                var isQuestTimerWaiting = questProgressOfDifficulty.startTime < time;
                if (isQuestTimerWaiting)
                {
                    var newQuest = _commandFactory.Get<GetNewQuestCommand>().Execute(difficulty);
                    if (newQuest != null)
                    {
                        // The abort is tracked only after a replacement exists, so a failed lookup
                        // records nothing.
                        _commandFactory.Get<TrackQuestActionCommand>().Execute(
                            action: TrackQuestActionCommand.Action.AbortQuest, 
                            singleQuestProgress: questProgressOfDifficulty);
                        var rewards = questConfig.GetRewards(questConfig.GetRandomRewardForDifficulty(difficulty));
                        var availableRewards = _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(rewards);
                        _userDataModel.ModifyProgress(new RegisterQuestTransaction(newQuest, difficulty, questConfig, _dateTimeService, availableRewards));
                        return true;
                    }
                    else
                        SBDebug.LogError($"Not Enough quests for difficulty {difficulty.ToString()}");
                }
                else
                {
                    SBDebug.LogWarning("Tried to skip waiting quest");
                }
            }

            // Reached when the flag is off, the start time has not passed, or no new quest was
            // found.
            return false;
        }
    }
}
