/*
 * Drives the button panel for a character customization item. Configure slides the panel out to
 * the right while fading it, swaps in the buttons and text that match the item at the midpoint,
 * then slides it back to the X position recorded in Awake. The equip, unequip and buy visibility
 * comes from the item's id, unlock, equip and price fields. The same checks decide whether a
 * repeat call for the same item needs to animate at all. A separate pair of methods greys out the
 * buy button with a tween or resets it to white.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AnimatedCustomizationButtonContainer : MonoBehaviour
    {
        public CanvasGroup buttonContainer;
        public Button equipButton;
        public Button unequipButton;
        public Button buyButton;
        public TMPro.TextMeshProUGUI buyButtonLabel;
        public Image buyButtonCoinsImage;
        public TMPro.TextMeshProUGUI descriptionTextMesh;

        private string _currentItemId;
        private Sequence _buttonSlideSequence;
        private float _originalButtonContainerXPosition;

        protected void Awake()
        {
            // Recorded once, so every slide-in returns to the layout position even if an earlier
            // slide was killed partway.
            _originalButtonContainerXPosition = buttonContainer.transform.localPosition.x;
        }

        public Sequence GreyOutBuyButton()
        {
            var greyOutSequence = TweenFactory.UISequence();
            greyOutSequence.Insert(0, buyButton.image.DOColor(Color.gray, .1f));
            // Tweens the label's red channel and writes it back as equal grey channels with full
            // alpha, so the text moves from its current red value to 0.5 grey over 0.1 s.
            greyOutSequence.Insert(0, DOTween.To(() => buyButtonLabel.color.r, c => buyButtonLabel.color = new Color(c, c, c), .5f, 0.1f));
            greyOutSequence.Insert(0, buyButtonCoinsImage.DOColor(Color.gray, 0.1f));

            return greyOutSequence;
        }

        public void ResetBuyButtonColors()
        {
            buyButton.image.color = Color.white;
            buyButtonLabel.color = Color.white;
            buyButtonCoinsImage.color = Color.white;
        }

        public void Configure(CharacterCustomizationItemVO item, ContentService contentService)
        {
            // Skips the animation when the same item is shown again and every visibility flag
            // already matches. A changed state of the same item, such as after buying it, still
            // replays the animation.
            if (_currentItemId == item.id && !DidButtonContainerContentChange(item))
            {
                return;
            }

            _currentItemId = item.id;

            // Killing the previous sequence stops its pending callback from applying an older item
            // over this one.
            if (_buttonSlideSequence != null)
            {
                _buttonSlideSequence.Kill();
            }

            // Input stays blocked while the panel is moving, and the callback at 0.2 s restores
            // it.
            buttonContainer.interactable = false;

            _buttonSlideSequence = TweenFactory.UISequence().SetAutoKill(true);

            // From 0.05 s the panel moves to local X 400 and fades out over 0.15 s, ending at 0.2
            // s. At 0.2 s the content is swapped while invisible, then the panel moves back and
            // fades in, finishing at 0.35 s.
            _buttonSlideSequence
            .Insert(0.05f, buttonContainer.transform.DOLocalMoveX(400, 0.15f).SetEase(Ease.InQuad))
            .Insert(0.05f, buttonContainer.DOFade(0f, 0.15f).SetEase(Ease.InQuad))
            .InsertCallback(0.2f, () =>
            {
                buttonContainer.interactable = true;
            })
            .InsertCallback(0.2f, () =>
            {
                UpdateButtonContainerToCurrentItem(item, contentService);
            })
            .Insert(0.2f, buttonContainer.transform.DOLocalMoveX(_originalButtonContainerXPosition, 0.15f).SetEase(Ease.OutQuad))
            .Insert(0.2f, buttonContainer.DOFade(1f, 0.15f).SetEase(Ease.OutQuad));

        }

        private void UpdateButtonContainerToCurrentItem(CharacterCustomizationItemVO item, ContentService contentService)
        {
            equipButton.gameObject.SetActive(ShouldEquipButtonBeActive(item));
            unequipButton.gameObject.SetActive(ShouldUnequipButtonBeActive(item));
            buyButton.gameObject.SetActive(ShouldBuyButtonBeActive(item));

            // The price text is set even when the buy button is hidden.
            buyButtonLabel.text = L.FormatNumber(item.price);
            descriptionTextMesh.gameObject.SetActive(false);

            if (item.IsLockedByProgress())
            {
                var unlockNodePath = item.unlockNode;
                List<ICityContentListing> allCities = contentService.ListCityContent();
                // Find returns null when no listing's cityIndex matches the unlock node's city. In
                // that case the description stays hidden.
                var citylisting = allCities.Find(c => c.GetWorldCityConfig().cityIndex == unlockNodePath.city);

                if (citylisting != null)
                {
                    // we show the unlock text
                    descriptionTextMesh.gameObject.SetActive(true);

                    var cityName = L.Format(citylisting.GetWorldCityConfig().cityLocaKey);
                    // The level is shown one higher, so a stored level of 4 reads as 5.
                    var unlockLevel = unlockNodePath.level + 1;
                    descriptionTextMesh.text = L.Format(LocaKeys.CUSTOMIZATION_customization_ui_locked_new, unlockLevel, cityName);
                }
            }
        }

        private bool DidButtonContainerContentChange(CharacterCustomizationItemVO item)
        {
            // True if any element's current active state differs from what this item needs.
            return equipButton.gameObject.activeSelf != ShouldEquipButtonBeActive(item) ||
                   unequipButton.gameObject.activeSelf != ShouldUnequipButtonBeActive(item) ||
                   buyButton.gameObject.activeSelf != ShouldBuyButtonBeActive(item) ||
                   descriptionTextMesh.gameObject.activeSelf != ShouldDescriptionTextBeActive(item);
        }

        private static bool ShouldEquipButtonBeActive(CharacterCustomizationItemVO item)
        {
            // A null or empty id hides the equip, unequip and buy buttons alike.
            return !string.IsNullOrEmpty(item.id) && item.isUnlocked && !item.isEquipped;
        }

        private static bool ShouldUnequipButtonBeActive(CharacterCustomizationItemVO item)
        {
            return !string.IsNullOrEmpty(item.id) && item.isUnlocked && item.isEquipped;
        }

        private static bool ShouldBuyButtonBeActive(CharacterCustomizationItemVO item)
        {
            // A price of zero or less hides the buy button even for a locked item.
            return !string.IsNullOrEmpty(item.id) && !item.isUnlocked && item.price > 0;
        }

        private static bool ShouldDescriptionTextBeActive(CharacterCustomizationItemVO item)
        {
            return !string.IsNullOrEmpty(item.id) && item.IsLockedByProgress();
        }

    }
}
