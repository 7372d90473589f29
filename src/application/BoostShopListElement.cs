/*
 * Fills one boost row in the shop: Configure sets the icon and localized header, then switches
 * between an unlocked state with description and buy button, and a locked state that shows the
 * level needed to unlock it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class BoostShopListElement : MonoBehaviour
    {
        public Image icon;
        public Image lockIcon;
        public TextMeshProUGUI boostNameLabel;
        public TextMeshProUGUI descriptionLabel;
        public Button buyButton;
        public Material materialForLockedBoostIcon;

        public void Configure(BoostProductInfo boostInfo, Sprite boostSprite)
        {
            icon.sprite = boostSprite;
            boostNameLabel.text = LocalizationHelpers.GetBoostHeader(boostInfo.boostType);


            // Both branches set the lock icon, the buy button and the icon material, so a row
            // configured once can be configured again either way without leftover state.
            if (boostInfo.isUnlocked)
            {
                descriptionLabel.text = LocalizationHelpers.GetBoostDescription(boostInfo.boostType);

                lockIcon.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
                icon.material = icon.defaultMaterial;
            }
            else
            {
                lockIcon.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);

                descriptionLabel.text = L.Format(LocaKeys.SHOP_boost_dialog_reach_level_to_unlock, boostInfo.unlockLevel);

                icon.material = materialForLockedBoostIcon;

            }
        }
    }
}
