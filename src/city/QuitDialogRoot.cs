/*
 * Quit confirmation dialog that dismisses with Back or Quit. The close button, the cancel button
 * and the device back button all dismiss with Back. The quit button tracks a quit event, then
 * dismisses with Quit. During construction the crosslink button is hidden. It is shown only when
 * crosslinking is allowed, the device is online, the native-crosslink flag is on, and a
 * quit-screen crosslink is returned.
 */
using fenlevio.foundation;
using fenlevio.application;
using UnityEngine.UI;

namespace fenlevio.city
{
	public class QuitDialogRoot : AnimatedModalSceneRoot<QuitDialogRoot.UserAction>
	{
		public enum UserAction
		{
			Back,
			Quit,
		}

		public Button closeButton;
		public Button cancelButton;
		public Button quitButton;

		//crosslink
		public NativeCrosslinkButton nativeCrosslinkButton;

		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected ITrackingService _trackingService;
		[Inject] protected FeatureFlags         _featureFlags;	
		[Inject] protected INativeCrosslinkService _nativeCrosslinkService;
		[Inject] protected IReachabilityService _reachabilityService;

		public override void OnPostConstruct()
		{
			cancelButton.AddClickListener(HandleCloseButton);
			closeButton.AddClickListener(HandleCloseButton);
			quitButton.AddClickListener(HandleQuitButton);

			// Hidden first so that it stays hidden on every path that skips SetupNativeCrosslink
			// or gets no crosslink.
			nativeCrosslinkButton.gameObject.SetActive(false);
			var allowCrosslinks = _commandFactory.Get<IsAlsanorNetworkCrosslinkingAllowedCommand>().Execute(); 
			var isOnline = _reachabilityService.IsOnline;
			if (allowCrosslinks)
			{
				if (isOnline && _featureFlags.nativeCrosslinks)
				{
					SetupNativeCrosslink();
				}
			}
		}

		private void SetupNativeCrosslink()
		{
			// A null result leaves the button hidden.
			var crosslink = _commandFactory.Get<ConsumeNativeCrosslinkCommand>().Execute(NativeCrosslinkType.QuitScreen);
			if (crosslink != null)
			{
				nativeCrosslinkButton.image.sprite = crosslink.image;
				nativeCrosslinkButton.gameObject.SetActive(true);
				// The lambda captures this crosslink, so a click opens exactly the link whose
				// image is shown.
				nativeCrosslinkButton.buttonSignal.AddListener(
					()=>{_commandFactory.Get<OpenLinkForNativeCrosslinkCommand>().Execute(crosslink);});
			}
		}

		private void HandleQuitButton()
		{
			_trackingService.TrackEvent("quit");
			Dismiss(UserAction.Quit);
		}

		private void HandleCloseButton()
		{
			Dismiss(UserAction.Back);
		}

		/// <summary>
		/// Sends the hardware back press through the same Back dismissal as the close buttons.
		/// </summary>
		protected override bool HandleBackButton()
		{
			HandleCloseButton();
			return true;
		}
	}
}
