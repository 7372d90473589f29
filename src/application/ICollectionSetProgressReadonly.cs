/*
 * Declares a read view of one collection set: its config, its collections as an ImmutableList, and
 * whether it is claimed or can be claimed. It also gives collected and missing counts, last seen
 * progress and days played.
 */
using System.Collections.Immutable;

namespace fenlevio.application
{
    public interface ICollectionSetProgressReadonly
    {
        ImmutableList<ISingleCollectionProgressReadonly> GetCollections();
        CollectionSet GetConfig();
        bool IsClaimed();

        int GetLastSeenProgress();
        int CountMissing();
        int CountCollected();
        bool CanClaim();
        int GetDaysPlayed();
    }
}
