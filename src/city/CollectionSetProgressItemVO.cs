/*
 * Flat view model for one set cell, built from the set config and optional progress. A null
 * progress marks the set as locked, with zero current and last seen progress and unclaimed.
 * Otherwise the claimed flag, last seen value and collected count are read from the progress. The
 * index records the set's position in the ordered list.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class CollectionSetProgressItemVO : IItemData
    {
        public string id;
        public int index;
        public int totalProgress;
        public int lastSeenProgress;
        public int currentProgress;
        public int badgeCount;
        public bool isClaimed;
        public bool isLocked;
        public bool isSelected;
        public Sprite iconSprite;

        
        public CollectionSetProgressItemVO(CollectionSet setConfig, ICollectionSetProgressReadonly setProgress, int index, int badgeCount = 0, Sprite iconSprite = null)
        {
            id = setConfig.id;
            this.index = index;
            // The set's full size comes from the config, so it is filled even for locked sets that
            // have no progress.
            totalProgress = setConfig.CountTotal();
            this.badgeCount = badgeCount;
            isLocked = setProgress == null;
            this.iconSprite = iconSprite;
            if (setProgress != null)
            {
                isClaimed = setProgress.IsClaimed();
                lastSeenProgress = setProgress.GetLastSeenProgress();
                currentProgress = setProgress.CountCollected();
            }
            else
            {
                currentProgress = 0; 
                lastSeenProgress = 0;
                isClaimed = false;
            }
        }

        public string Id
        {
            get { return id; }
        }
    }
}
