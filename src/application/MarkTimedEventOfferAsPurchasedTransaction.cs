/*
 * Flags the offer of a timed event as purchased, on that event's progress entry found by the
 * event's id.
 */
namespace fenlevio.application
{
    public class MarkTimedEventOfferAsPurchasedTransaction : BaseProgressTransaction
    {
        private readonly TimedEvent _timedEvent;

        public MarkTimedEventOfferAsPurchasedTransaction(TimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            var offerProgress = entry.offerProgress;
            // Only the flag is set; no purchase data or items are recorded here.
            offerProgress.hasPurchasedOffer = true;
        }
    }
}
