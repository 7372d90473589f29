/*
 * Read-only competition progress for a timed event. It holds current, last seen and last synced
 * resource amounts, the last synced rank, and the reward and tournament-entry flags.
 */
namespace fenlevio.application
{
    public interface ITimedEventCompetitionProgressReadonly
    {
        int GetCompetitionResourceAmount();
        int GetLastSeenCompetitionResourceAmount();
        int GetLastSyncedCompetitionResourceAmount();
        int GetLastSyncedCompetitionRank();
        bool HasClaimedQualificationReward();
        bool IsCommittedToEnterTournament();
        bool IsAllowedToClaimTournamentReward();
    }
}
