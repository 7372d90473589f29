/*
 * Modal dialog that shows one localized message for a gift link error. Configure maps the error
 * type to one of four message keys, and the OK button just dismisses the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class GiftLinkErrorDialogRoot : AnimatedModalSceneRoot
	{
		public Button okButton;
		public TextMeshProUGUI errorMessage;
		public Camera uiCamera;

		public void Configure(GiftLinkProcess.ErrorType errorType)
		{
			string locaKey = string.Empty;
			switch (errorType)
			{
				case GiftLinkProcess.ErrorType.AlreadyClaimed:
					locaKey = LocaKeys.GIFT_LINK_error_message_1;
					break;
				case GiftLinkProcess.ErrorType.Expired:
					locaKey = LocaKeys.GIFT_LINK_error_message_2;
					break;
				// Malformed data and invalid links share one message.
				case GiftLinkProcess.ErrorType.MalformedData:
				case GiftLinkProcess.ErrorType.Invalid:
					locaKey = LocaKeys.GIFT_LINK_error_message_3;
					break;
				case GiftLinkProcess.ErrorType.Timeout:
				// Timeout and any unlisted error value fall back to the fourth message, so locaKey
				// never stays empty.
				default:
					locaKey = LocaKeys.GIFT_LINK_error_message_4;
					break;
			}
			
			errorMessage.text = L.Format(locaKey);
		}

		public override void OnPostConstruct()
		{
			okButton.AddClickListener(() => { Dismiss(); });
		}
	}
}
