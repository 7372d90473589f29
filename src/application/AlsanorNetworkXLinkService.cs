/*
 * Manages one interstitial ad unit and one bottom-anchored banner (called fly-in here) through the
 * MoPub plugin, picking tablet or phone ad unit ids from the device type. Init loads the plugins
 * and subscribes to MoPubManager's static events, and the ready checks only change once those
 * subscriptions exist. After that, two sources drive the two state fields: the public request and
 * load calls set the pending states, and the event handlers set the outcome states that
 * IsXLinkInterstitialReady and HasFlyInBannerReady report. Shown, clicked and dismissed
 * interstitials are also reported through trackingService.
 */
using Alsanor.Core.DeviceInfo;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace fenlevio.application
{
    public class AlsanorNetworkXLinkService : MonoBehaviour, IAlsanorNetworkXLinkService, IInjectable
    {
        /// <summary>
        /// Fly-in banner lifecycle: Idle allows a new load, Fetching covers the time between
        /// createBanner and a load or fail event, and Available means a banner has loaded and is
        /// kept hidden until ShowFlyInBanner.
        /// </summary>
        enum FlyInState {
            Idle,
            Fetching, 
            Available
        }

        /// <summary>
        /// Uninitialized is 0, the default of the backing field, which is how Init recognises its
        /// first call; the other values are set by the request call and the event handlers.
        /// </summary>
        public enum InterstitialState
        {
            Uninitialized = 0,
            Idle = 1,
            RequestingInterstitial,
            HaveInterstitial,
            InterstitialFailed,
            ShowingInterstitial
        }

        private InterstitialState _interstitialState;

        private FlyInState _flyInState;

        /// <summary>
        /// Written only inside this class, by Init, RequestXLinkInterstitial and the MoPub event
        /// handlers.
        /// </summary>
        public InterstitialState interstitialState { 
            get {
                return _interstitialState;
            } private set {
                if (value != _interstitialState) {
                    _interstitialState = value;
                }
            }
        }

        /// <summary>
        /// Evaluated on every read, so it follows the current DeviceInfo.type; the same id is used
        /// to register, request and show the interstitial.
        /// </summary>
        private string _interstitialAdUnit
        {
            get
            {
                if (DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
                {
                    return "YOUR_TABLET_INTERSTITIAL_AD_UNIT_ID";
                }
                else
                {
                    return "YOUR_PHONE_INTERSTITIAL_AD_UNIT_ID";
                }
            }
        }

        /// <summary>
        /// Chosen the same way as the interstitial unit; every banner call (create, show, hide)
        /// passes this id.
        /// </summary>
        private string _flyInAdUnit
        {
            get
            {
                if (DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
                {
                  return "YOUR_TABLET_FLYIN_AD_UNIT_ID";
                }
                else
                {
                    return "YOUR_PHONE_FLYIN_AD_UNIT_ID";
                }
            }
        }

        /// <summary>
        /// Assigned from outside; Track dereferences it whenever an interstitial is shown, clicked
        /// or dismissed.
        /// </summary>
        public TrackingService trackingService;

        public void Init()
        {
            // Only the first call gets past this check, because the state is set to Idle at the
            // end, so the plugins are loaded and the handlers subscribed once.
            if(_interstitialState != InterstitialState.Uninitialized){
                return;
            }
                
            string[] startupInterstitialPlacements = { _interstitialAdUnit };
            string[] startupFlyInPlacements = { _flyInAdUnit };

            // Each plugin loader takes an array of ad units, and only the single unit for this
            // device type is registered.
            MoPub.loadInterstitialPluginsForAdUnits(startupInterstitialPlacements);
            MoPub.loadBannerPluginsForAdUnits(startupFlyInPlacements);
            
            MoPubManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
            MoPubManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
            MoPubManager.onInterstitialShownEvent += onInterstitialShownEvent;
            MoPubManager.onInterstitialClickedEvent += onInterstitialClickedEvent;
            MoPubManager.onInterstitialDismissedEvent += onInterstitialDismissedEvent;
            MoPubManager.onInterstitialExpiredEvent += onInterstitialExpiredEvent;

            // The banner load and fail events move _flyInState from Fetching to Available or back
            // to Idle.
            MoPubManager.onAdLoadedEvent += onBannerLoadedEvent;
            MoPubManager.onAdFailedEvent += onBannerFailedEvent;

            interstitialState = InterstitialState.Idle;
            _flyInState = FlyInState.Idle;
        }

        public void RequestXLinkInterstitial()
        {
            // A request is skipped while one is pending or an ad is already loaded; from
            // InterstitialFailed, Idle or ShowingInterstitial a new request goes out, so a failed
            // load can be retried by calling again.
            if(interstitialState == InterstitialState.RequestingInterstitial || interstitialState == InterstitialState.HaveInterstitial)
            {
                return;
            }
            string keywords = CreateKeywords();
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Requesting Interstitial");
            MoPub.requestInterstitialAd(_interstitialAdUnit, keywords);
            // The state is set after the call; the loaded or failed event later replaces it with
            // HaveInterstitial or InterstitialFailed.
            interstitialState = InterstitialState.RequestingInterstitial;
        }

        /// <summary>
        /// Builds the keyword string sent with each request; it consists only of the language
        /// keyword.
        /// </summary>
        private string CreateKeywords()
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Creating Keywords");
            string keywords = string.Empty;

            keywords += CreateLanguageKeyword();


            return keywords;
        }

        private string CreateLanguageKeyword()
        {
            string languageKeyword = "language:";
            LocalizationConstants.Language currLang = LocalizationService.GetCurrentLanguage();
            // The result is "language:" followed by the code mapped for the current language; a
            // language missing from the map is logged and replaced by the code of
            // DEFAULT_LANGUAGE.
            if (LocalizationConstants.mopubCodeForLanguage.ContainsKey(currLang))
            {
                languageKeyword += LocalizationConstants.mopubCodeForLanguage[currLang];
            }
            else
            {
                SBDebug.LogWarning("Missing Language in mopub code dictionary", currLang.ToString());
                languageKeyword += LocalizationConstants.mopubCodeForLanguage[LocalizationConstants.DEFAULT_LANGUAGE];
            }
            return languageKeyword;

        }

        public void ShowXLinkInterstitial()
        {
            // Showing needs a loaded ad, otherwise only a warning with the current state is
            // logged; the state becomes ShowingInterstitial only when the shown event arrives.
            if(interstitialState == InterstitialState.HaveInterstitial)
            {
                SBDebug.AddBreadcrumb("ALSANOR NETWORK : Showing Interstitial");
                MoPub.showInterstitialAd(_interstitialAdUnit);
            }
            else
            {
                SBDebug.LogWarning("Attempted to show Interstitial when none was loaded: " + interstitialState.ToString(), null);
            }
        }

        public bool IsXLinkInterstitialReady()
        {
            return interstitialState == InterstitialState.HaveInterstitial;
        }


        /// <summary>
        /// The ad unit id passed by each event is logged but not compared with _interstitialAdUnit.
        /// </summary>
        private void onInterstitialLoadedEvent(string adUnitId)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Interstitial Loaded " + adUnitId);
            interstitialState = InterstitialState.HaveInterstitial;
        }

        /// <summary>
        /// A failure leaves the ad not ready and allows the next RequestXLinkInterstitial to retry.
        /// </summary>
        private void onInterstitialFailedEvent(string errorMessage)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Interstitial Failed " + errorMessage);
            interstitialState = InterstitialState.InterstitialFailed;
        }

        private void onInterstitialShownEvent(string adUnitId)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Interstitial Shown " + adUnitId);
            interstitialState = InterstitialState.ShowingInterstitial;
            Track("GetMoreLives", "EventShowAlsanorNetwork");
        }

        /// <summary>
        /// A click returns to Idle so a new ad can be requested, and it is tracked with the
        /// EventApplicationClosed subtype.
        /// </summary>
        private void onInterstitialClickedEvent(string adUnitId)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Interstitial Clicked " + adUnitId);
            interstitialState = InterstitialState.Idle;
            Track("AlsanorNetworkInterstitial", "EventApplicationClosed");
        }

        /// <summary>
        /// Dismissal also returns to Idle and is tracked with the EventButtonBack subtype.
        /// </summary>
        private void onInterstitialDismissedEvent(string adUnitId)
        {
            SBDebug.AddBreadcrumb("ALSANOR NETWORK : Interstitial Dismissed " + adUnitId);
            interstitialState = InterstitialState.Idle;
            Track("AlsanorNetworkInterstitial", "EventButtonBack");
        }

        /// <summary>
        /// Expiry returns to Idle so a new ad can be requested, but it is not tracked.
        /// </summary>
        private void onInterstitialExpiredEvent(string adUnitId)
        {
            interstitialState = InterstitialState.Idle;
        }

        /// <summary>
        /// Sends one tracking event carrying the two subtypes under the keys st1 and st2, which the
        /// dictionary compares ordinally.
        /// </summary>
        private void Track(string subType1, string subType2)
        {
            trackingService.TrackEvent("Alsanor_network", new Dictionary<string, object>(StringComparer.Ordinal){ 
              {"st1", subType1},
              {"st2", subType2}
            });
        }

        /// <summary>
        /// Banners are created hidden, and a loaded banner is hidden again here so that it appears
        /// only through ShowFlyInBanner; bannerHeight is not used.
        /// </summary>
        private void onBannerLoadedEvent(float bannerHeight) {   
            SBDebug.AddBreadcrumb ("ALSANOR NETWORK : FlyIn Loaded ");
            MoPub.showBanner (_flyInAdUnit, false);
            _flyInState = FlyInState.Available;
        }

        /// <summary>
        /// A failed load hides the banner and returns to Idle, which lets LoadFlyInBanner try
        /// again.
        /// </summary>
        private void onBannerFailedEvent(string adId) {
            SBDebug.AddBreadcrumb ("ALSANOR NETWORK : FlyIn Load Failed " + adId);
            MoPub.showBanner (_flyInAdUnit, false);
            _flyInState = FlyInState.Idle;
        }

        public void LoadFlyInBanner()
        {
            // Only Idle starts a load: Fetching waits for an event, and Available keeps the banner
            // already loaded.
            if(_flyInState != FlyInState.Idle){
                return;
            }
            _flyInState = FlyInState.Fetching;
            // Created at the bottom centre and hidden right away; the load or fail event then sets
            // the next state.
            MoPub.createBanner(_flyInAdUnit, MoPubAdPosition.BottomCenter);
            MoPub.showBanner(_flyInAdUnit, false);
        }

        public bool HasFlyInBannerReady()
        {
            return _flyInState == FlyInState.Available;
        }

        /// <summary>
        /// Neither show nor hide checks _flyInState; HasFlyInBannerReady tells whether a loaded
        /// banner exists.
        /// </summary>
        public void ShowFlyInBanner() {
            MoPub.showBanner(_flyInAdUnit,true);
        }

        public void HideFlyInBanner()
        {
            MoPub.showBanner(_flyInAdUnit,false);
        }
    }
}
