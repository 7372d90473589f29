/*
 * Sets the flag that allows claiming the tournament reward for one competition timed event, on the
 * entry fetched by that event's id from the timed events progress.
 */
namespace fenlevio.application
{
	public class AllowToClaimTimedEventCompetitionTournamentReward : BaseProgressTransaction
	{
		private readonly CompetitionTimedEvent _timedEvent;

		public AllowToClaimTimedEventCompetitionTournamentReward( CompetitionTimedEvent timedEvent )
		{
			_timedEvent = timedEvent;
		}

		public override void Execute( UserProgress progress )
		{
			TimedEventCompetitionProgress competitionProgress = progress.timedEventsProgress.GetWritableEntryForEventWithUUID( _timedEvent.id ).competitionProgress;
			competitionProgress.isAllowedToClaimTournamentReward = true;
		}
	}
}
