/*
 * Places unclaimed collectables into empty slots of the active collection sets. Execute takes
 * empty slots grouped by rarity and, for each rarity with unclaimed items, fills as many slots as
 * both counts allow. It writes one progress transaction per placement and returns the placed paths
 * with their rarities. PopEarlyComplete chooses each slot so that placements which finish a set or
 * a collection come first. Unclaimed items beyond the open slots of their rarity stay unclaimed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ConvertUnclaimedCollectablesToActiveSetsCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ICollectionsQueries _collectionsQueries;

        public ConvertUnclaimedCollectablesToActiveSetsCommand() { }

        public List<ConvertUnclaimedResult> Execute()
        {
            List<ConvertUnclaimedResult> result = new List<ConvertUnclaimedResult>();
            ICollectionsProgressReadonly progressReadonly = _userDataModel.GetProgress().GetCollectionsProgress();
            Dictionary<CollectionsRarity, List<CollectableSlotPath>> availableSlots = _collectionsQueries.GetActiveSlots();
            ImmutableDictionary<string, int> unclaimedCollectables = progressReadonly.GetUnclaimedCollectibles();
            foreach (KeyValuePair<string, int> pair in unclaimedCollectables)
            {
                string rarityKey = pair.Key;
                CollectionsRarity rarity = EnumUtils.GetEnum<CollectionsRarity>(rarityKey);
                int numUnClaimed = pair.Value;
                
                List<CollectableSlotPath> availableSlotsOfRarity = null;
                availableSlots.TryGetValue(rarity, out availableSlotsOfRarity);
                if (availableSlotsOfRarity != null)
                { // there is at least 1 or more slots of this rarity
                    // Caps the number of placements at the open slots of this rarity. For example,
                    // 5 unclaimed with 3 open slots places 3, and 2 stay unclaimed.
                    int loopCount = Math.Min(numUnClaimed, availableSlotsOfRarity.Count);
                    for (int i = 0; i < loopCount; i++)
                    {
                        // Each placement is written before the next pick. Because PopEarlyComplete
                        // re-reads progress, its missing counts take earlier placements from this
                        // loop into account.
                        CollectableSlotPath path = PopEarlyComplete(ref availableSlotsOfRarity);
                        _userDataModel.ModifyProgress(new MoveUnclaimedIntoCollectionSetsTransaction(rarity, path));
                        
                        result.Add(
                            new ConvertUnclaimedResult
                            {
                                slotPath = path,
                                rarity = rarity
                            });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sorts the candidate slots into three priority buckets. The first holds slots whose set
        /// is missing exactly one item, the next slots whose collection is missing exactly one, and
        /// the last all others. It returns a random slot from the highest-priority bucket that is
        /// not empty. The chosen slot is removed from the caller's list so it cannot be picked
        /// twice. The caller's loop bound keeps the list non-empty, which the final branch needs
        /// because it indexes without a count check.
        /// </summary>
        private CollectableSlotPath PopEarlyComplete(ref List<CollectableSlotPath> slots)
        {
            List<CollectableSlotPath> completeSetOneLeft = new List<CollectableSlotPath>();
            List<CollectableSlotPath> localCollectionOneLeft = new List<CollectableSlotPath>();
            List<CollectableSlotPath> other = new List<CollectableSlotPath>();

            ICollectionsProgressReadonly readonlyCollections = _userDataModel.GetProgress().GetCollectionsProgress();
            for (int i = 0; i < slots.Count; i++)
            {
                CollectableSlotPath slot = slots[i];
                ICollectionSetProgressReadonly setProgress = readonlyCollections.GetProgressForCollectionSetId(slot.setId);
                ISingleCollectionProgressReadonly collectionProgress = setProgress.GetCollections()[slot.collectionIndex];
                // The set-level check comes first, so a slot that would finish both its collection
                // and its set goes into the set bucket.
                if (setProgress.CountMissing() == 1)
                {
                    completeSetOneLeft.Add(slot);
                }
                else if (collectionProgress.CountMissing() == 1)
                {
                    localCollectionOneLeft.Add(slot);
                }
                else
                {
                    other.Add(slot);
                }
            }

            completeSetOneLeft.Shuffle();
            localCollectionOneLeft.Shuffle();
            other.Shuffle();

            CollectableSlotPath result = CollectableSlotPath.NotFound();
            if (completeSetOneLeft.Count > 0)
            {
                result = completeSetOneLeft[UnityEngine.Random.Range(0, completeSetOneLeft.Count)];
            }
            else if (localCollectionOneLeft.Count > 0)
            {
                result = localCollectionOneLeft[UnityEngine.Random.Range(0, localCollectionOneLeft.Count)];
            }
            else
            {
                result = other[UnityEngine.Random.Range(0, other.Count)];
            }
            slots.Remove(result);
            return result;
        }
    }
}
