/*
 * Shop row for a one-time extra, with labels, an icon and an "already bought" badge that replaces
 * the buy button once the item is owned.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
    public class ExtrasShopListElement : ShopListElement
    {
        public TextMeshProUGUI productNameLabel;
        public TextMeshProUGUI descriptionLabel;
        public RectTransform alreadyBought;
        public RectTransform icon;
        
        public void MarkAsAlreadyBought()
        {
            alreadyBought.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
        }
    }
}
