/*
 * Shows one friend as a selectable list entry. Configure fills in the avatar and the name from the
 * user data. Each button click flips IsSelected, which animates the tick image, and then raises
 * selectedStateChangedByClickSignal. The click listener is only attached in Start, so clicks
 * before Start runs are not handled.
 */
using System.Linq;
using Alsanor.Signals;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class FriendSelectorListItemBehaviour : MonoBehaviour
    {
        #region public members

        public ImageCacheSpriteBehaviour imageCacheSprite;
        public Image tickImage;
        public TextTruncateBehaviour label;
        public Button button;
        /// <summary>
        /// Raised only by a click, after IsSelected has already flipped. Setting IsSelected from
        /// code does not raise it, so listeners can read the new state when it fires.
        /// </summary>
        public readonly Signal selectedStateChangedByClickSignal = new Signal();
        #endregion

        #region private members
        /// <summary>
        /// Starts true, but the tick image is only scaled when the setter runs. Until IsSelected is
        /// first assigned, the tick keeps the scale it has in the scene.
        /// </summary>
        private bool _isSelected = true;
        #endregion

        #region public methods

        public FacebookUserData FacebookUserData
        {
            get; private set; 
        }

        private void Start()
        {
            button.AddClickListener(HandleButtonClick);
        }

        public void Configure(FacebookUserData userData, IImageCacheService imageCacheService)
        {
            FacebookUserData = userData;
            imageCacheSprite.Configure(imageCacheService);
            // The image id is the user id with "fb" in front, so user id 123 becomes "fb123".
            imageCacheSprite.ImageId = "fb" + userData.UserId;
            label.SetText(userData.Name);
        }
        

        #endregion
        #region private methods
        private void HandleButtonClick()
        {
            AudioEngine.Instance.PlaySFX(Sounds.UI.SMALL_BUTTON_CLICK, false, 0, Random.Range(0.8f, 1f), 1f, false);

            // The state flips before the dispatch, so handlers of the signal already see the
            // toggled value.
            IsSelected = !IsSelected;
            selectedStateChangedByClickSignal.Dispatch();
        }
        #endregion

        #region public properties

        public bool IsSelected
        {
            get { return _isSelected; }
            // Every assignment starts a tween, even when the value has not changed.
            set
            {
                _isSelected = value;
                if (_isSelected)
                {
                    // Selecting scales the tick to full size over 0.3 s with an overshooting ease.
                    // Deselecting shrinks it to zero in 0.1 s.
                    TweenFactory.UISequence().Append(tickImage.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack));
                }
                else
                {
                    TweenFactory.UISequence().Append(tickImage.transform.DOScale(0, 0.1f));
                }
                
            }
        }

      

        #endregion
    }
}
