/*
 * Gathers app-wide settings. These include download and version thresholds, cache size and level
 * gates for social and UI features. Nested objects hold the rate-me conditions, the Facebook
 * connection bonus, CDN download settings and per-environment update URLs. UpdateURLs.GetURL picks
 * a URL by combining the given environment with the current Unity runtime platform.
 */
namespace fenlevio.application
{
    using System;
    using System.Collections.Generic;
    using city.config;
    using gameplay;

    [Serializable]
    public class RateMeConditions
    {
        public bool isEnabled;
        public int minIOSMinorVersion;
        public int minSessionsWithoutCrash = 3;
        public int minCity = 1;
        public int minLevelOnMainInCity = 51;
        public int minTierOnLevel = 1;
        public int minRoundsInSession = 3;
        public int minHoursBetweenDisplay = 1;
        public int minAndroidSdkVersion = 19;
        public int minIOSMajorVersion = 10;
    }

    [Serializable]
    public class FacebookConnectionBonusConfig
    {
        public int rewardAmount = 300;
        public int minimumCity = 1;
        public int minimumLevel = 12;
        public int levelInterval = 20;
        public int repeatCount = 3;
        public int minHoursInterval = 10;
    }

    [Serializable]
    public class UpdateURLs
    {
        /// <summary>
        /// Every URL defaults to empty, so an unset environment and platform pair gives an empty
        /// string rather than null.
        /// </summary>
        public string ciAndroid = string.Empty;
        public string ciiOS = string.Empty;
        public string stagingAndroid = string.Empty;
        public string stagingiOS = string.Empty;
        public string productionAndroid = string.Empty;
        public string productioniOS = string.Empty;

        /// <summary>
        /// Three environments are supported. For each one, the platform test picks the Android URL
        /// or the iOS URL.
        /// </summary>
        public string GetURL(SbsEnvironment.Environment environment)
        {
            string result;

            switch (environment)
            {
                case SbsEnvironment.Environment.CI:
                    // Any platform that is not Android, the editor included, falls through to the
                    // iOS URL.
                    result = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ? ciAndroid : ciiOS;
                    break;
                case SbsEnvironment.Environment.STAGING:
                    result = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ? stagingAndroid : stagingiOS;
                    break;
                case SbsEnvironment.Environment.PRODUCTION:
                    result = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ? productionAndroid : productioniOS;
                    break;
                // Any other environment is logged as an error and gives an empty string.
                default:
                    SBDebug.LogError("Trying to get an unsupported update URL", environment.ToString() + " " + UnityEngine.Application.platform);
                    result = string.Empty;
                    break;
            }

            return result;
        }
    }

    [Serializable]
    public class CDNDownloadSettings
    {
        public string fallbackBaseUrl = "https://cdn-2nd.example/cdn-bi2/"; 
		/// <summary>
		/// The suffix and the long timeout are plain values here; how they are used is decided
		/// elsewhere.
		/// </summary>
		public string cacheBreakerSuffix = "?c=1";
		public int longTimeoutSeconds = 80;
    }

    [Serializable]
    public class GeneralConfig : IConfig
    {
        /// <summary>
        /// This defaults to 0, unlike the other level gates below, which have non-zero defaults.
        /// </summary>
        public int onlyDownloadCitiesAfterLevel;
        public string nativeCrosslinksManifestUrl;
        /// <summary>
        /// The three version strings default to "0.0.0".
        /// </summary>
        public string latestVersionForSoftUpdate = "0.0.0";
        public string latestContentVersion = "0.0.0";
        public string forceUpdateTo = "0.0.0";
        public int assetBundleCacheSize = 52428800;
        public int socialLoginOnlyAfterLevel = 8;
        public float dollarAmountForVip = 9.9f;

        public int alsanorNetworkXLinkABTestDivider = 10;
        public int alsanorNetworkInterstitialCooldownMinutes = 2;
        public List<string> alsanorNetworkDeviceBlacklist = new List<string>();
        public int alsanorNetworkFlyInOnlyAfterLevel = 8;

        public int skipIntroScrollAfterLevel = 10;
        public int centralPlayButtonAfterLevel = 9;
        public int highlightBoostButtonsMaxShots = 5;

        public FacebookConnectionBonusConfig facebookConnectionBonusConfig = new FacebookConnectionBonusConfig();

        public RateMeConditions rateMe = new RateMeConditions();

        public UpdateURLs updateURLs = new UpdateURLs();

        public CDNDownloadSettings cdnDownloadSettings = new CDNDownloadSettings();
    }
}
