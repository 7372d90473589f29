/*
 * Scroll list of collection set cells. Setup orders the set ids as claimed, then unclaimed, then
 * locked (locked sets only when the collections flag is on). It builds one view model per id with
 * its icon and list index and hands them to the base ScrollView. Selecting an item, through a cell
 * signal or SelectItem, deselects the previous cell, refreshes both cells and scrolls to the new
 * one; locked cells cannot be selected. The remaining routines find cells by set id and play their
 * progress, unlock or claim animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class CollectionsScrollView : ScrollView<CollectionSetProgressItem, CollectionSetProgressItemVO>
    {
        protected CollectionSetProgressItem _selectedCell;
        /// <summary>
        /// Assigned at the start of Setup, because OrderSets reads it while building the list.
        /// </summary>
        protected FeatureFlags _featureFlags;

        public void Setup(ICollectionsProgressReadonly progress, CollectionsConfig config, ICollectionsResourceCache resourceCache, FeatureFlags featureFlags)
        {
            _featureFlags = featureFlags;
            List<string> orderedSets = OrderSets(config, progress);
            int n = orderedSets.Count;
            List<CollectionSetProgressItemVO> collectionSetItems = new List<CollectionSetProgressItemVO>(n);

            for (int i = 0; i < n; i++)
            {
                string collectionSetid = orderedSets[i];
                var collectionSetConfig = config.GetCollectionSet(collectionSetid);
                var collectionSetProgress = progress.GetProgressForCollectionSetId(collectionSetid);
                CollectionSetProgressItemVO item =
                    new CollectionSetProgressItemVO(collectionSetConfig, collectionSetProgress, i,0, resourceCache.GetIcon(collectionSetid));
                collectionSetItems.Add(item);
            }

            Setup(collectionSetItems);

            // Removing the handler before adding it keeps repeated Setup calls from registering it
            // twice.
            onItemIdSelectedSignal.RemoveListener(HandleSelectedItem);
            onItemIdSelectedSignal.AddListener(HandleSelectedItem);
        }

        /// <summary>
        /// Each group keeps the order of config.setsOrder. For example, with order A, B, C where B
        /// is claimed, A is unclaimed and C has no progress, the result is B, A, C, and C appears
        /// only when the flag is set.
        /// </summary>
        private List<string> OrderSets(CollectionsConfig config, ICollectionsProgressReadonly progress)
        {
            List<string> orderedSet = new List<string>();
            
            //- claimed sets
            orderedSet.AddRange(config.setsOrder.FindAll(setId =>
            {
                var setProgress = progress.GetProgressForCollectionSetId(setId);
                return setProgress != null && setProgress.IsClaimed();
            }));
            
            //- unclaimed sets
            orderedSet.AddRange(config.setsOrder.FindAll(setId =>
            {
                var setProgress = progress.GetProgressForCollectionSetId(setId);
                return setProgress != null && !setProgress.IsClaimed();
            }));

            //- locked sets
            if (_featureFlags.collections)
            {
                orderedSet.AddRange(config.setsOrder.FindAll(setId =>
                {
                    var setProgress = progress.GetProgressForCollectionSetId(setId);
                    return setProgress == null;
                }));
            }

            return orderedSet;
        }

        private void HandleSelectedItem(string id)
        {
            SelectItem(id);
        }

        public void SelectItem(string id)
        {
            // Selecting a locked cell returns early and leaves the current selection unchanged.
            CollectionSetProgressItem cellView = GetCellView(id);
            if (!cellView.CanBeSelected())
            {
                return;
            }

            if (_selectedCell)
            {
                _selectedCell.IsSelected = false;
                _selectedCell.Refresh();
            }

            cellView.IsSelected = true;
            cellView.Refresh();

            _selectedCell = cellView;

            ScrollToItem(id);
        }

        /// <summary>
        /// Every cell whose Id matches receives the delta, and each cell starts its own animation
        /// without waiting.
        /// </summary>
        public void AnimateRevealCollectablesForSet(string setId, int amount)
        {
            foreach (CollectionSetProgressItem cell in _allCells)
            {
                if (cell.Id == setId)
                {
                    cell.AnimateProgressDelta(amount);
                }
            }
        }

        /// <summary>
        /// Matching cells unlock one after another, because each cell's routine is awaited before
        /// the loop continues.
        /// </summary>
        public IEnumerator UnlockSetsRoutine(List<string> nextUnlocks)
        {
            foreach (CollectionSetProgressItem cell in _allCells)
            {
                string setId = cell.Id;
                if (nextUnlocks.Contains(setId))
                {
                    yield return StartCoroutine(cell.ShowUnlockRoutine());
                }
            }

            // Adds one extra frame after the last unlock before the routine ends.
            yield return null;
        }
        
        public IEnumerator ClaimSetRoutine(string setId)
        {
            foreach (CollectionSetProgressItem cell in _allCells)
            {
                if (cell.Id == setId)
                {
                    // Marks the matching cell claimed and waits for its animated refresh to
                    // finish.
                    yield return StartCoroutine(cell.ShowClaimRoutine());
                }
            }
            yield return null;
        }
    }
}
