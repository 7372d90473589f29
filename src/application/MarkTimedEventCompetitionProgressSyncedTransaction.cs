/*
 * Marks a competition event's collected resource amount as synced by copying the current amount
 * into the last-synced amount.
 */
namespace fenlevio.application
{
    public class MarkTimedEventCompetitionProgressSyncedTransaction : BaseProgressTransaction
    {
        private readonly CompetitionTimedEvent _timedEvent;

        public MarkTimedEventCompetitionProgressSyncedTransaction(CompetitionTimedEvent timedEvent)
        {
            _timedEvent = timedEvent;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);
            var competitionProgress = entry.competitionProgress;
            // Afterwards both values are equal, e.g. 40 and 40. Any later difference between them
            // is what was added after this call.
            competitionProgress.lastSyncedCompetitionResourceAmount = competitionProgress.competitionResourceAmount;
        }
    }
}
