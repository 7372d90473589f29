/*
 * Read-only progress of one collection: per-item bools as an ImmutableList, claimed and claimable
 * checks, and a missing count.
 */
namespace fenlevio.application
{
    using System.Collections.Immutable;


    public interface ISingleCollectionProgressReadonly
    {
        ImmutableList<bool> GetCollectables ();
        bool IsClaimed ();
        bool CanClaim ();
        int CountMissing ();
    }
}
