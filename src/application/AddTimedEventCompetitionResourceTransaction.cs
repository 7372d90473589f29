/*
 * Adds an amount to the competition resource counter of one timed event. The entry is fetched with
 * GetWritableEntryForEventWithUUID by the event's id before the counter is raised.
 */
namespace fenlevio.application
{
	public class AddTimedEventCompetitionResourceTransaction : BaseProgressTransaction
	{
		private readonly CompetitionTimedEvent _timedEvent;
		private readonly int _amount;

		public AddTimedEventCompetitionResourceTransaction( CompetitionTimedEvent timedEvent, int amount )
		{
			_timedEvent = timedEvent;
			_amount = amount;
		}

		public override void Execute( UserProgress progress )
		{
			TimedEventCompetitionProgress competitionProgress = progress.timedEventsProgress.GetWritableEntryForEventWithUUID( _timedEvent.id ).competitionProgress;
			competitionProgress.competitionResourceAmount += _amount;
		}
	}
}
