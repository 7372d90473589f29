/*
 * Skips a quest's waiting time by setting its start time to now on the monotonic clock.
 */
namespace fenlevio.application
{
    public class SkipWaitTimerForQuestTransaction : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;
        private readonly IDateTimeService _dateTimeService;
        private readonly bool _isStartingNow;

        public SkipWaitTimerForQuestTransaction(
            QuestDifficulty difficulty, IDateTimeService dateTimeService)
        {
            _difficulty = difficulty;
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var startTime = _dateTimeService.Now(DateTimeType.Monotonic);

            var userProgress = progress.questProgress;

            // This replaces the delayed start that RegisterQuestTransaction set. For example, a
            // start at 12:00 becomes 10:00 when this is called at 10:00.
            userProgress.currentQuests[_difficulty.ToString()].startTime = startTime;
        }
    }
}
