/*
 * Shows a modal dialog that lists a gift link payload's rewards through the rewards panel. The
 * claim button only dismisses the dialog and does no claiming here.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class GiftLinkDialogRoot : AnimatedModalSceneRoot
	{
		public Button claimButton;
		public GiftLinkPayloadRewardsPanel rewardsPanel;
		public Camera uiCamera;

		public void Configure(GiftLinkPayload giftLinkPayload)
		{
			rewardsPanel.Configure(giftLinkPayload);
		}

		public override void OnPostConstruct()
		{
			claimButton.AddClickListener(() => { Dismiss(); });
		}
	}
}
