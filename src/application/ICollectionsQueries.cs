/*
 * Declares injectable collection queries. It returns active slots grouped by rarity, with
 * isCollected false by default. It also checks whether a set is unlockable, whether any sets
 * exist, and whether a set has claimable actions.
 */
using fenlevio.foundation;

using System.Collections.Generic;

namespace fenlevio.application
{
    public interface ICollectionsQueries : IInjectable
    {
        Dictionary<CollectionsRarity, List<CollectableSlotPath>> GetActiveSlots(bool isCollected = false);
        bool IsSetUnlockable(string setId);
        bool HasCollectionSets();
        bool HasClaimableActionsInSet(string setId);
    }
}
