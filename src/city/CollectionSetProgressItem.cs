/*
 * Scroll-list cell showing one collection set's progress: an icon, a progress bar, and four image
 * groups whose alpha marks the selected, claimed, locked or available look. ShowData derives the
 * state from the view model flags and sets the bar to lastSeenProgress. It then either snaps to
 * currentProgress or builds a sequence that animates the image alphas and the bar. Either way,
 * Data, state and lastSeenProgress are committed at the end. Refresh, ShowUnlockRoutine and
 * ShowClaimRoutine change the stored Data and replay ShowData with animation. Button presses raise
 * onButtonPressedSignal with the item id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CollectionSetProgressItem : MonoBehaviour, IScrollCellItem<CollectionSetProgressItemVO>
    {
        public ProgressBarBehaviour progressBar;
        public Button button;
        public Image imgClaimed;
        public Image imgProgress;
        public Image imgProgressFill;
        public Image imgLocked;
        public GameObject progressLabel;
        [HideInInspector]
        public CollectionSetProgressItemState state;
        
        public List<Image> selectedImages = new List<Image>();
        public List<Image> claimedImages = new List<Image>();
        public List<Image> availableImages = new List<Image>();
        public List<Image> lockedImages = new List<Image>();

        /// <summary>
        /// Rebound to the button on every ShowData call, so a press always reports the id of the
        /// most recently shown item.
        /// </summary>
        private readonly ButtonSignal<string> _onButtonPressedSignal = new ButtonSignal<string>();

        public string Id
        {
            // Data is assigned only by ShowData's completion step. With animation, that step waits
            // until the sequence finishes, so these properties still read the previous data until
            // then.
            get { return Data.Id; }
        }

        public bool IsSelected
        {
            get { return Data.isSelected; }
            set { Data.isSelected = value; }
        }

        public CollectionSetProgressItemVO Data { get; private set; }

        public Signal<string> onButtonPressedSignal
        {
            get { return _onButtonPressedSignal.Signal; }
        }

        public RectTransform rectTransform
        {
            get { return gameObject.transform as RectTransform; }
        }
        
        public IEnumerator AnimateUpdateProgressRoutine(int newProgress)
        {
            // lastSeenProgress is updated only after the bar finishes animating.
            Sequence seq = progressBar.AnimateTo(newProgress);
            yield return seq.WaitForCompletion();
            Data.lastSeenProgress = newProgress;
        }

        public void AnimateProgressDelta(int progressDelta)
        {
            // Adds the delta before animating. For example, a current value of 3 with a delta of 2
            // animates the bar to 5. The coroutine is started and not awaited.
            Data.currentProgress += progressDelta;
            StartCoroutine(AnimateUpdateProgressRoutine(Data.currentProgress));
        }

        public void ShowData(CollectionSetProgressItemVO itemData)
        {
            ShowData(itemData, false);
        }

        public Sequence ShowData(CollectionSetProgressItemVO itemData, bool animated = false)
        {
            var revealSeq = animated ? TweenFactory.UISequence() : null;
            // Claimed takes priority over locked: an item flagged both claimed and locked gets the
            // Claimed state.
            CollectionSetProgressItemState newState = itemData.isClaimed ? 
                CollectionSetProgressItemState.Claimed
                : (itemData.isLocked ? CollectionSetProgressItemState.Locked : CollectionSetProgressItemState.Available);

            float selectedAlpha = itemData.isSelected ? 1 : 0;
            float claimedAlpha = itemData.isClaimed ? 1 : 0;
            float lockedAlpha = itemData.isLocked ? 1 : 0;
            // Available is shown only when the item is neither locked nor claimed. Selected is
            // independent and can overlay any of the other three.
            float availableAlpha = !itemData.isLocked && !itemData.isClaimed ? 1 : 0;
            
            imgClaimed.sprite = itemData.iconSprite;
            imgLocked.sprite = itemData.iconSprite;
            imgProgress.sprite = itemData.iconSprite;
            imgProgressFill.sprite = itemData.iconSprite;
            
            // Starting from the last seen value lets the animated path run the bar from last seen
            // to current.
            progressBar.SetProgress(itemData.lastSeenProgress, itemData.totalProgress);
            progressLabel.SetActive(!itemData.isLocked);
            
            _onButtonPressedSignal.BindToButton(button, itemData.id);

            // Also sets lastSeenProgress to currentProgress, so a later ShowData does not replay
            // the same progress gain.
            Action completeCallback = () =>
            {
                Data = itemData;
                state = newState;
                itemData.lastSeenProgress = itemData.currentProgress;
            };
            
            updateImageListAlpha(availableImages, availableAlpha, animated, revealSeq, 0.5f);
            updateImageListAlpha(lockedImages, lockedAlpha, animated, revealSeq, 0.5f);
            updateImageListAlpha(selectedImages, selectedAlpha, animated, revealSeq, 0.5f);
            updateImageListAlpha(claimedImages, claimedAlpha, animated, revealSeq, 0.5f);

            if (animated)
            {
                revealSeq.Insert(0, progressBar.AnimateTo(itemData.currentProgress)).OnComplete(() => completeCallback());
            }
            else
            {
                completeCallback();
                progressBar.SetProgress(itemData.currentProgress, itemData.totalProgress);
            }
            
            // Returns null when not animated. RefreshRoutine always passes true and therefore gets
            // a sequence it can wait on.
            return revealSeq;
        }
        
        /// <summary>
        /// Keeps each image's RGB and changes only its alpha. When animated, callbackSequence must
        /// be non-null because every tween is inserted into it at time 0.
        /// </summary>
        private void updateImageListAlpha(List<Image> imageList, float alpha, bool animated = false, Sequence callbackSequence = null, float duration = 0f)
        {
            foreach (var image in imageList)
            {
                var specificAlpha = image.color;
                Color newColor = 
                    new Color(specificAlpha.r, image.color.g, image.color.b, alpha);

                if (animated)
                {
                    callbackSequence.Insert(0.0f, image.DOColor(newColor, duration));
                }
                else
                {
                    image.color = newColor;
                }
                    
            }
        }
        
        public void Refresh()
        {
            StartCoroutine(RefreshRoutine());
        }

        private IEnumerator RefreshRoutine()
        {
            Sequence seq = ShowData(Data, true);
            yield return seq.WaitForCompletion();
        }

        public IEnumerator ShowUnlockRoutine()
        {
            // Changes the stored Data object in place before refreshing, and RefreshRoutine passes
            // that same object back into ShowData.
            Data.isLocked = false;
            yield return StartCoroutine(RefreshRoutine());
        }

        public IEnumerator ShowClaimRoutine()
        {
            Data.isClaimed = true;
            yield return StartCoroutine(RefreshRoutine());
        }

        public bool CanBeSelected()
        {
            return !Data.isLocked;
        }
    }
}
