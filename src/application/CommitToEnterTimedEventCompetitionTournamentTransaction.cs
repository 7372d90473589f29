/*
 * Marks that the player has committed to enter the tournament of one competition timed event,
 * setting the flag on the entry fetched by that event's id.
 */
namespace fenlevio.application
{
	public class CommitToEnterTimedEventCompetitionTournamentTransaction : BaseProgressTransaction
	{
		private readonly CompetitionTimedEvent _timedEvent;

		public CommitToEnterTimedEventCompetitionTournamentTransaction( CompetitionTimedEvent timedEvent )
		{
			_timedEvent = timedEvent;
		}

		public override void Execute( UserProgress progress )
		{
			TimedEventCompetitionProgress competitionProgress = progress.timedEventsProgress.GetWritableEntryForEventWithUUID( _timedEvent.id ).competitionProgress;
			competitionProgress.isCommittedToEnterTournament = true;
		}
	}
}
