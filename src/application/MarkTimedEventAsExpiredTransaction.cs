/*
 * Flags one timed event as expired in the player's progress, looking the event up by its UUID
 * string.
 */
namespace fenlevio.application
{
    public class MarkTimedEventAsExpiredTransaction : BaseProgressTransaction
    {
        private readonly string _timedEventId;

        public MarkTimedEventAsExpiredTransaction(string timedEventId)
        {
            _timedEventId = timedEventId;
        }

        public override void Execute(UserProgress progress)
        {
            // Only the expired flag of the entry is changed.
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEventId);
            entry.isMarkedAsExpired = true;
        }
    }
}
