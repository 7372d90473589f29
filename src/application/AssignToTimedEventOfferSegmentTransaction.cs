/*
 * Assigns a timed event offer to a segment id only once, so the first assignment wins.
 */
namespace fenlevio.application
{
	public class AssignToTimedEventOfferSegmentTransaction : BaseProgressTransaction
	{
		private readonly TimedEvent _timedEvent;
		private readonly string _segementId;

		public AssignToTimedEventOfferSegmentTransaction( TimedEvent timedEvent, string segementId )
		{
			_timedEvent = timedEvent;
			_segementId = segementId;
		}

		public override void Execute( UserProgress progress )
		{
			TimedEventsProgress timedEventsProgress = progress.timedEventsProgress;
			TimedEventsProgressEntry timedEvengtProgressEntry = timedEventsProgress.GetWritableEntryForEventWithUUID( _timedEvent.id );
			TimedEventOfferProgress timedEventOfferProgress = timedEvengtProgressEntry.offerProgress;

			// An entry that is already assigned keeps its segment. The call only logs a warning
			// with the event id and returns, so a later transaction cannot overwrite the segment.
			if ( timedEventOfferProgress.IsAssignedToSegment() )
			{
				SBDebug.LogWarning( "Tried to assign an offer event to a segement, that was already assigned.", _timedEvent.id );

				return;
			}

			timedEventOfferProgress.segmentId = _segementId;
		}
	}
}
