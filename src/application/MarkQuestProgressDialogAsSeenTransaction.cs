/*
 * Stamps the time the quest progress dialog was last seen. The time comes from the monotonic
 * clock, the same clock RegisterQuestTransaction uses for quest start times.
 */
namespace fenlevio.application
{
    public class MarkQuestProgressDialogAsSeenTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public MarkQuestProgressDialogAsSeenTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var questProgress = progress.questProgress;
            questProgress.lastSeenQuestsDialog = _dateTimeService.Now(DateTimeType.Monotonic);
        }
    }
}
