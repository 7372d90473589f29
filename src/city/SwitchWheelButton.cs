/*
 * A button that switches between the ad wheel and the coin wheel. It shows the image of the wheel
 * that is not current and forwards clicks through buttonPressedSignal. Setup stores the services
 * and starts a loop that refreshes the exclamation badge once per second. The badge appears only
 * while the coin wheel is current and an ad can be watched. When the type is CoinWheel,
 * UpdateBadgeIcon reads the stored services, so Setup should run before SetWheelType.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class SwitchWheelButton : MonoBehaviour
    {
        public ButtonSignal buttonPressedSignal = new ButtonSignal();

        public Button button;
        public Image adWheelImage;
        public Image coinWheelImage;
        public Image exclamationBadge;

        /// <summary>
        /// Decides both which image is shown and whether the badge is allowed to appear.
        /// </summary>
        private WheelDialogRoot.WheelType _currentWheelType;

        private UserDataModel _userDataModel;
        private ConfigService _configService;
        private IVideoAdsService _videoAdsService;
        private IReachabilityService _reachabilityService;
        private IDateTimeService _dateTimeService;

        protected void Start()
        {
            button.AddClickListener(HandleButtonPress);
        }

        public void Setup(UserDataModel userDataModel, ConfigService configService, IVideoAdsService videoAdsService,
            IReachabilityService reachabilityService, IDateTimeService dateTimeService)
        {
            _userDataModel = userDataModel;
            _configService = configService;
            _videoAdsService = videoAdsService;
            _reachabilityService = reachabilityService;
            _dateTimeService = dateTimeService;

            // The loop never exits on its own; it runs as long as Unity keeps running this
            // component's coroutines. Calling Setup again starts a second loop.
            StartCoroutine(UpdateAdwheelSpinAvailableBadge());
        }

        public void SetWheelType(WheelDialogRoot.WheelType wheelType)
        {
            _currentWheelType = wheelType;

            adWheelImage.enabled = false;
            coinWheelImage.enabled = false;

            // Shows the opposite wheel: the ad wheel or None gets the coin-wheel image, and the
            // coin wheel gets the ad-wheel image. Reassigning button.image makes the button's
            // transitions apply to the visible image.
            switch (wheelType)
            {
                case WheelDialogRoot.WheelType.None:
                case WheelDialogRoot.WheelType.AdWheel:
                    button.image = coinWheelImage;
                    coinWheelImage.enabled = true;
                    break;
                case WheelDialogRoot.WheelType.CoinWheel:
                    button.image = adWheelImage;
                    adWheelImage.enabled = true;
                    break;
                default:
                    SBDebug.LogError("Unknown wheel type: " + wheelType);
                    break;
            }

            // Refreshes the badge right away instead of waiting for the next tick of the loop.
            UpdateBadgeIcon();

            if (wheelType == WheelDialogRoot.WheelType.None)
            {
                SBDebug.LogError("Switch wheel button should not be called with no wheel type");
            }
        }

        public void DeactivateBadgeIcon()
        {
            // Only hides the badge until the next UpdateBadgeIcon call, which may show it again.
            exclamationBadge.gameObject.SetActive(false);
        }

        private IEnumerator UpdateAdwheelSpinAvailableBadge()
        {
            // A single wait object is reused on every pass instead of allocating a new one each
            // time.
            ReusableWaitForSecondsRealtime wait = new ReusableWaitForSecondsRealtime(1f);
            while (true)
            {
                UpdateBadgeIcon();
                yield return wait;
            }
        }

        private void UpdateBadgeIcon()
        {
            bool displayBadgeIcon = false;
            if (_currentWheelType == WheelDialogRoot.WheelType.CoinWheel)
            {
                displayBadgeIcon = AdWheelQueries.IsPossibleToWatchAnAd(_userDataModel, _configService, _videoAdsService, _reachabilityService, _dateTimeService);
            }

            exclamationBadge.gameObject.SetActive(displayBadgeIcon);
        }

        private void HandleButtonPress()
        {
            buttonPressedSignal.Dispatch();
        }
    }
}
