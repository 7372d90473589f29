/*
 * Records that the qualification reward of a competition timed event has been claimed, by setting
 * a flag on that event's competition progress.
 */
namespace fenlevio.application
{
    public class MarkTimedEventCompetitionQualificationRewardClaimedTransaction : BaseProgressTransaction
    {
        private readonly CompetitionTimedEvent _timedEvent;

        public MarkTimedEventCompetitionQualificationRewardClaimedTransaction(CompetitionTimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            var competitionProgress = entry.competitionProgress;
            // Setting the flag again has no further effect, so repeated calls leave the same
            // state.
            competitionProgress.hasClaimedQualificationReward = true;
        }
    }
}
