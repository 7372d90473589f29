/*
 * Answers read-only questions about the player's collections by combining user progress with the
 * collections config. It groups slot paths by rarity across active sets, decides whether a set may
 * be unlocked and checks for sets or claimable rewards. None of its methods write to progress.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace fenlevio.application
{
    public class CollectionsQueries : ICollectionsQueries, IInjectable
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;

        public CollectionsQueries() {}

        /// <summary>
        /// Walks every active set, then each collection in it, then each collectable flag, and
        /// keeps the slots whose flag equals isCollected. The default of false gives empty slots,
        /// while true gives filled ones. Each kept path is filed under the rarity the config
        /// assigns to it. A rarity is present only if at least one slot matched, so callers must
        /// handle missing keys rather than empty lists. Within a list, paths appear in set,
        /// collection and collectable order.
        /// </summary>
        public Dictionary<CollectionsRarity, List<CollectableSlotPath>> GetActiveSlots(bool isCollected = false)
        {
            Dictionary<CollectionsRarity, List<CollectableSlotPath>> availableSlots = new Dictionary<CollectionsRarity, List<CollectableSlotPath>>();
            ICollectionsProgressReadonly collectionsProgress = _userDataModel.GetProgress().GetCollectionsProgress();
            List<string> activeSets = collectionsProgress.GetActiveSets();
            CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();

            foreach (string setId in activeSets)
            {
                ICollectionSetProgressReadonly setProgress = collectionsProgress.GetProgressForCollectionSetId(setId);
                ImmutableList<ISingleCollectionProgressReadonly> collections = setProgress.GetCollections();
                for (int colIdx = 0; colIdx < collections.Count; colIdx++)
                {
                    ISingleCollectionProgressReadonly collection = collections[colIdx];
                    ImmutableList<bool> collectables = collection.GetCollectables();
                    for (int i = 0; i < collectables.Count; i++)
                    {
                        if (collectables[i] == isCollected)
                        {
                            CollectableSlotPath path = new CollectableSlotPath { setId = setId, collectionIndex = colIdx, collectableIndex = i };
                            CollectionsRarity rarity = config.GetRarity(path);
                            if (!availableSlots.ContainsKey(rarity))
                            {
                                availableSlots[rarity] = new List<CollectableSlotPath>();
                            }
                            availableSlots[rarity].Add(path);
                        }
                    }
                }
            }
            return availableSlots;
        }

        /// <summary>
        /// A set unlocked by default is always unlockable. Otherwise the set named as its unlocker
        /// must have progress that is marked claimed. If that unlocker has no progress entry, the
        /// answer is false.
        /// </summary>
        public bool IsSetUnlockable(string setId) 
        {
            CollectionsConfig config = _configService.GetConfig<CollectionsConfig>();
            CollectionSet set = config.GetCollectionSet(setId);
            if (set.IsUnlockedByDefault()) 
            {
                return true;
            }
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            ICollectionsProgressReadonly collectionsProgress = userProgress.GetCollectionsProgress();
            string unlockedBySetId = set.unlockedBySetId;
            ICollectionSetProgressReadonly activeSetUnlockedBy = collectionsProgress.GetProgressForCollectionSetId(unlockedBySetId);

            if (activeSetUnlockedBy == null) 
            {   // not found
                return false;
            }
            return activeSetUnlockedBy.IsClaimed();
        }

        public bool HasCollectionSets() 
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            ICollectionsProgressReadonly progressReadonly = userProgress.GetCollectionsProgress();
            return progressReadonly.HasCollectionSets();
        }

        /// <summary>
        /// Returns true if any single collection in the set can be claimed, and otherwise whether
        /// the set itself can be claimed. An unknown set id returns false.
        /// </summary>
        public bool HasClaimableActionsInSet(string setId) 
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            ICollectionsProgressReadonly collectionsProgress = userProgress.GetCollectionsProgress();
            ICollectionSetProgressReadonly setProgressReadonly = collectionsProgress.GetProgressForCollectionSetId(setId);

            if (setProgressReadonly != null) {
                foreach (ISingleCollectionProgressReadonly singleCollectionProgress in setProgressReadonly.GetCollections()) {
                    if (singleCollectionProgress.CanClaim()) {
                        return true;
                    }
                }
                return setProgressReadonly.CanClaim();
            }                
            
            return false;
        }
    }
}
