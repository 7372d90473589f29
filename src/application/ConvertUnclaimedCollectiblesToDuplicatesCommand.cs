/*
 * Turns every unclaimed collectable into a duplicate with one progress transaction. Before that,
 * it builds one result per unclaimed item so each carries a rarity and an example slot. The
 * example is a random filled slot of that rarity, or NotFound when no slot of that rarity is
 * filled. Random picks can repeat the same slot.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ConvertUnclaimedCollectiblesToDuplicatesCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ICollectionsQueries _collectionsQueries;

        public ConvertUnclaimedCollectiblesToDuplicatesCommand() { }

        public List<ConvertUnclaimedResult> Execute()
        {
            List<ConvertUnclaimedResult> result = new List<ConvertUnclaimedResult>();
            ICollectionsProgressReadonly progressReadonly = _userDataModel.GetProgress().GetCollectionsProgress();
            // Asks for filled slots, not empty ones, because an item converted to a duplicate
            // matches something already collected.
            Dictionary<CollectionsRarity, List<CollectableSlotPath>> slots = _collectionsQueries.GetActiveSlots(true);
            ImmutableDictionary<string, int> unclaimedCollectables = progressReadonly.GetUnclaimedCollectibles();
            foreach (KeyValuePair<string, int> pair in unclaimedCollectables)
            {
                CollectionsRarity rarity = EnumUtils.GetEnum<CollectionsRarity>(pair.Key);
                int count = pair.Value;
                if (count > 0)
                {
                    List<CollectableSlotPath> pathsWithRarity = null;
                    slots.TryGetValue(rarity, out pathsWithRarity);
                    for (int i = 0; i < count; i++)
                    {
                        result.Add(
                            new ConvertUnclaimedResult 
                            {
                                rarity = rarity,
                                slotPath = pathsWithRarity == null ? CollectableSlotPath.NotFound() : pathsWithRarity[UnityEngine.Random.Range(0, pathsWithRarity.Count)]
                            });
                    }
                }
            }

            // Runs once after the loop, since the unclaimed counts must be read before this
            // transaction changes them.
            _userDataModel.ModifyProgress(new ConvertUnclaimedIntoDuplicatesTransaction());
            return result;
        }
    }
}
