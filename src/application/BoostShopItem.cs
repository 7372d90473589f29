/*
 * Shows one boost shop offer: its amount through GENERAL_x_label, its locale-formatted price and
 * its icon. A free panel's active state also serves as the free-purchase flag that
 * IsFreeLabelVisible reads.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class BoostShopItem : MonoBehaviour
	{
		public TextMeshProUGUI amountLabel;
		public TextMeshProUGUI priceLabel;
		public Button button;
		public Image icon;
		public GameObject freePanel;

		public void SetAmount(int amount)
		{
			amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, amount);
		}

		public void SetPrice(int price)
		{
			priceLabel.text = L.FormatNumber(price);
		}

		public void SetSprite(Sprite sprite)
		{
			icon.sprite = sprite;
		}

	    public void SetFreeLabelVisibility(bool isVisible)
	    {
	        freePanel.SetActive(isVisible);
	    }

	    public bool IsFreeLabelVisible()
	    {
	        return freePanel.activeSelf;
	    }
	}
}
