/*
 * Resets the progress of one timed event by its UUID and raises the merge priority by one.
 */
namespace fenlevio.application
{
    public class ResetTimedEventProgressTransaction : BaseProgressTransaction
    {
        private readonly string _timedEventUuid;

        public ResetTimedEventProgressTransaction(string timedEventUuid)
        {
            _timedEventUuid = timedEventUuid;
        }

        public override void Execute(UserProgress progress)
        {
            progress.timedEventsProgress.ResetProgressForEventWithUUID(_timedEventUuid);
            // Example: a merge priority of 3 becomes 4 after the reset.
            progress.priorityInMerge++;
        }
    }
}
