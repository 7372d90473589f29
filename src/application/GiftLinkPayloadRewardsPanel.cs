/*
 * Fills a fixed set of reward slots from a gift link payload. At most four rewards are shown, the
 * extra entries are cut from the payload's own list, unused slots are hidden, and the bottom row
 * appears only when there are three or more rewards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	public class GiftLinkPayloadRewardsPanel : MonoBehaviour
	{
		public GameObject TopRow;
		public GameObject BottomRow;

		public List<GiftLinkRewardElementPanel> rewardElements;

		private const int MAX_NUMBER_TO_DISPLAY = 4;

		public void Configure(GiftLinkPayload giftLinkPayload)
		{
			int numberOfRewards = giftLinkPayload.rewardsList.Count;

			if (numberOfRewards > MAX_NUMBER_TO_DISPLAY)
			{
				SBDebug.LogError("GIFTLINKS: Gift Links shouldn't give more then " + MAX_NUMBER_TO_DISPLAY + " types of items");
				// Trims the caller's list in place. For example, 6 rewards removes the entries at
				// indices 4 and 5.
				giftLinkPayload.rewardsList.RemoveRange(MAX_NUMBER_TO_DISPLAY, numberOfRewards - MAX_NUMBER_TO_DISPLAY);
				numberOfRewards = MAX_NUMBER_TO_DISPLAY;
			}

			int i;
			// rewardElements must hold at least as many slots as rewards shown, up to four, or
			// indexing throws.
			for (i = 0; i < numberOfRewards; i++)
			{
				rewardElements[i].gameObject.SetActive(true);
				rewardElements[i].Configure(giftLinkPayload.rewardsList[i]);
			}

			// Continues from where the first loop stopped and hides every slot that has no reward.
			for (; i < rewardElements.Count; i++)
			{
				rewardElements[i].gameObject.SetActive(false);
			}

			BottomRow.SetActive(numberOfRewards > 2);
		}
	}
}
