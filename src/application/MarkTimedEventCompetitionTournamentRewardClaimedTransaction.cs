/*
 * Records that a competition event's tournament reward was claimed by clearing its permission
 * flag; no separate claimed flag is set.
 */
namespace fenlevio.application
{
    public class MarkTimedEventCompetitionTournamentRewardClaimedTransaction : BaseProgressTransaction
    {
        private readonly CompetitionTimedEvent _timedEvent;

        public MarkTimedEventCompetitionTournamentRewardClaimedTransaction(CompetitionTimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            var competitionProgress = entry.competitionProgress;
            // Once the flag is false, the reward is no longer allowed for this event until other
            // code sets it back to true.
            competitionProgress.isAllowedToClaimTournamentReward = false;
        }
    }
}
