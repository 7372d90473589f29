/*
 * Modal scene that shows a crosslink's interstitial image as a tappable button with a separate
 * dismiss button. Configure must be called with the crosslink to show; a tap opens its link
 * through a command and then dismisses the modal.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class NativeCrosslinkInterstitialRoot : AnimatedModalSceneRoot
    {
        public NativeCrosslinkButton nativeCrosslinkButton;
        public Button dismissButton;

        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected CommandFactory _commandFactory;

        private NativeCrosslink _nativeCrosslink;

        /// <summary>
        /// Listeners are wired once here. Configure only swaps the sprite and the target crosslink,
        /// so the same handlers serve whatever crosslink is set last.
        /// </summary>
        public override void OnPostConstruct()
        {
            nativeCrosslinkButton.buttonSignal.AddListener(HandleLinkButton);
            dismissButton.AddClickListener(Dismiss);
        }

        public void Configure(NativeCrosslink nativeCrosslink)
        {
            _nativeCrosslink = nativeCrosslink;

            // A null crosslink closes the modal at once instead of showing an empty button.
            if (_nativeCrosslink == null)
            {
                SBDebug.LogError("Showing interstitial with no interstitial loaded.");
                Dismiss();
                return;
            }

            nativeCrosslinkButton.image.sprite = _nativeCrosslink.interstitialImage;
        }

        /// <summary>
        /// The link is opened, which also sends the tap tracking event, before the modal is
        /// dismissed.
        /// </summary>
        private void HandleLinkButton()
        {
            _commandFactory.Get<OpenLinkForNativeCrosslinkCommand>().Execute(_nativeCrosslink);
            Dismiss();
        }
    }
}
