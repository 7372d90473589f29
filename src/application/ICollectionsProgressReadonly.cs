/*
 * Declares a read view across all collection sets. It gives set progress and single-collection
 * progress by set id, the active sets, completion, and whether any sets exist. It also reports
 * first auto-open and last dialog history, and whether collectables are being collected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace fenlevio.application
{
    public interface ICollectionsProgressReadonly
    {
        ICollectionSetProgressReadonly GetProgressForCollectionSetId(string id);
        bool HasSeenFirstInfoAutoOpen();
        DateTime GetLastSeenDialog();
        bool IsCollectingCollectables();
        /// <summary>
        /// Unclaimed items and duplicates come as ImmutableDictionary&lt;string, int&gt;, so
        /// callers cannot change them through this view. Their counts are also available through
        /// the Count methods and per rarity.
        /// </summary>
        ImmutableDictionary<string, int> GetUnclaimedCollectibles();
        ImmutableDictionary<string, int> GetDuplicates();
        int CountDuplicatesOfRarity(CollectionsRarity rarity);
        List<string> GetActiveSets();
        bool IsComplete();
        bool HasCollectionSets();
        ISingleCollectionProgressReadonly GetSingleCollectionProgress(string setId, int collectionSetIndex);
        int CountAmountOfUnclaimedCollectables();
        int CountAmountOfDuplicates();
    }
}
