/*
 * Displays one factory upgrade tier: capacity, resource icon and tier label, with a checkmark for
 * a purchased tier and a lock for a locked one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.application;

namespace fenlevio.city
{
	public class UpgradeFactoryTierPanel : MonoBehaviour
	{

		public Image backgroundImage;
		public Image resourceIcon;
		public TextMeshProUGUI capacityLabel;
		public TextMeshProUGUI tierLabel;
		public Color tierLabelColor_normal;
		public Color tierLabelColor_locked;
		public GameObject checkmark;
		public GameObject lockIcon;

		public struct Data
		{
			public bool isLocked;
			public bool isPurchased;
			public ResourceDescriptionConfigEntry resourceDescription;
			public int capacity;
			public int tier;
		}

		public void Configure(Data data)
		{
			// Purchased and locked tiers are both dimmed to 35% alpha and use the locked label
			// color. Only a tier that is neither keeps full opacity and the normal color.
			Color color = new Color(1, 1, 1, data.isLocked || data.isPurchased ? 0.35f : 1);
			backgroundImage.color = color;
			tierLabel.color = data.isLocked || data.isPurchased ? tierLabelColor_locked : tierLabelColor_normal;
			resourceIcon.sprite = data.resourceDescription.icon;
			checkmark.SetActive(data.isPurchased);
			lockIcon.SetActive(data.isLocked);
			capacityLabel.text = L.FormatNumber(data.capacity);
			tierLabel.text = L.Format(LocaKeys.CITY_factory_tier_label, data.tier);
		}


	}
}
