/*
 * Sets whether a survival timed event should fall back, on that event's survival progress entry
 * found by the event's id.
 */
namespace fenlevio.application
{
    public class SetSurvivalTimedEventShouldFallbackTransaction : BaseProgressTransaction
    {
        private readonly SurvivalTimedEvent _timedEvent;
        private readonly bool _shouldFallback;

        public SetSurvivalTimedEventShouldFallbackTransaction(SurvivalTimedEvent timedEvent, bool shouldFallback)
        {
            _timedEvent = timedEvent;
            _shouldFallback = shouldFallback;
        }
        
        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            // The flag is overwritten either way, so passing false also clears an earlier true.
            entry.survivalProgress.shouldFallback = _shouldFallback;
        }
    }
}
