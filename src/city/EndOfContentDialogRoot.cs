/*
 * Modal end-of-content dialog. Configure picks the message according to whether the city is split,
 * and shows either an OK button or close and update buttons, depending on whether an update is
 * available. Close and OK just dismiss the dialog. Update tracks an event, opens the update URL
 * for the current environment, then dismisses.
 */
using TMPro;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
	public class EndOfContentDialogRoot : AnimatedModalSceneRoot
	{

		public Button closeButton;
		public Button okButton;
		public Button updateButton;
		public Image leftCharacter;
		public Image rightCharacter;
		public Image pawImage;
		public TextMeshProUGUI label;
		public CanvasGroup closeButtonCanvasGroup;

		[Inject]
		protected ITrackingService _trackingService;

		[Inject]
		protected ConfigService _configService;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButton);
			okButton.AddClickListener(HandleCloseButton);
			updateButton.AddClickListener(HandleUpdateButton);
		}

		public void Configure(bool isCitySplit, bool isUpdateAvailable)
		{
			label.text = L.Format(!isCitySplit ? LocaKeys.CITY_end_of_content_dialog : LocaKeys.CITY_split_city_end_content);
			// Close and update appear together only when an update exists. Otherwise OK is the
			// only visible button, so the player can leave either way.
			closeButton.gameObject.SetActive(isUpdateAvailable);
			updateButton.gameObject.SetActive(isUpdateAvailable);
			okButton.gameObject.SetActive(!isUpdateAvailable);
		}

		/// <summary>
		/// Returns false for every back press, so this dialog never handles the back button itself.
		/// </summary>
		protected override bool HandleBackButton()
		{
			return false;
		}

		private void HandleCloseButton()
		{
			Dismiss();
		}

		private void HandleUpdateButton()
		{
			// The event is recorded before the URL opens and before the dialog dismisses.
			_trackingService.TrackEvent("end_of_content_update");

			var urls = _configService.GetConfig<GeneralConfig>().updateURLs;
			var urlString = urls.GetURL(SbsEnvironment.CurrentEnvironment);
			Application.OpenURL(urlString);

			Dismiss();
		}
	}
}
