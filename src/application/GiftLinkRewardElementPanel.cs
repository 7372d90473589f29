/*
 * Shows one gift link reward. It parses the reward's type string into an enum and formats the
 * amount as minutes for unlimited lives or as a count label for any other type. It then sets the
 * icon from the config when an entry exists. An unparseable type hides the element.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class GiftLinkRewardElementPanel : MonoBehaviour
	{
		public GiftLinkRewardDescriptionConfig rewardDescriptionConfig;
		public TextMeshProUGUI countLabel;
		public Image typeImage;

		public void Configure(GiftLinkReward giftLinkReward)
		{
			if (EnumUtils.TryParseEnum(giftLinkReward.type, out GiftLinkReward.Type type))
			{
				switch (type)
				{
					case GiftLinkReward.Type.UnlimitedLives:
						countLabel.text = L.Format(LocaKeys.GIFT_LINK_minutes_counter,
							giftLinkReward.amount);
						break;
					case GiftLinkReward.Type.SpinTickets:
					case GiftLinkReward.Type.CoinWheelSpinTickets:
					// Spin ticket types and any other parsed type share the generic amount label.
					default:
						countLabel.text = L.Format(LocaKeys.GENERAL_x_label, giftLinkReward.amount);
						break;
				}

				GiftLinkRewardConfigEntry giftLinkRewardConfigEntry =
					rewardDescriptionConfig.GetDescriptionForType(type);
				// Without a config entry, the previously assigned sprite stays.
				if (giftLinkRewardConfigEntry != null)
				{
					typeImage.sprite = giftLinkRewardConfigEntry.icon;
				}
			}
			//Should not happen, but just ignore the invalid reward type
			else
			{
				// This overrides the SetActive(true) that the rewards panel calls just before
				// Configure, so the slot ends up hidden.
				gameObject.SetActive(false);
			}
		}
	}
}
