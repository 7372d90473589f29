/*
 * Flags a timed event as started, finding its progress entry by the event's id.
 */
namespace fenlevio.application
{
    public class MarkTimedEventAsStartedTransaction : BaseProgressTransaction
    {
        private readonly TimedEvent _timedEvent;

        public MarkTimedEventAsStartedTransaction(TimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
        }

        public override void Execute(UserProgress progress)
        {
            // Unlike the expired variant, this takes the whole TimedEvent and reads its id from
            // it.
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            entry.isMarkedAsStarted = true;           
        }
    }
}
