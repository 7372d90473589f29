// Stand-in for the Fyber ads SDK for Unity (FyberPlugin): the SDK starts, but no ad is ever available;
// every ad request answers "not available" through FyberCallback on the next frame.
using System;
using UnityEngine;
#pragma warning disable CS0067 // no ad is ever available, so most callbacks never fire

namespace FyberPlugin
{
    public enum AdFormat
    {
        UNKNOWN,
        OFFER_WALL,
        VIDEO,
        INTERSTITIAL,
        BANNER
    }

    public enum AdStatus
    {
        OK,
        Error
    }

    public class RequestError
    {
        internal RequestError(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public AdStatus Status { get; internal set; }
        public string Message { get; internal set; }
    }

    /// <summary>An ad offer; the stand-in never hands one out.</summary>
    public class Ad
    {
        internal Ad(AdFormat adFormat)
        {
            AdFormat = adFormat;
        }

        public AdFormat AdFormat { get; private set; }

        public void Start()
        {
            // Nothing is shown: the ad reports an Error result on the next frame, while the Fyber
            // SDK plays the ad and raises AdStarted before AdFinished.
            var result = new AdResult { AdFormat = AdFormat, Status = AdStatus.Error, Message = "ERROR" };
            ServiceStandIns.NextFrame.Run(() => FyberCallback.RaiseAdFinished(result));
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<string> NativeError;

        internal static void RaiseAdNotAvailable(AdFormat adFormat)
        {
            var handler = AdNotAvailable;
            if (handler != null)
            {
                handler(adFormat);
            }
        }

        internal static void RaiseAdFinished(AdResult result)
        {
            var handler = AdFinished;
            if (handler != null)
            {
                handler(result);
            }
        }
    }

    public class Settings
    {
        internal Settings()
        {
        }

        /// <summary>
        /// The flag is dropped here and in the other builder calls of this stub, while the SDK
        /// keeps such flags as settings for its reward and completion notices.
        /// </summary>
        public Settings NotifyUserOnReward(bool remote)
        {
            return this;
        }

        public Settings NotifyUserOnCompletion(bool remote)
        {
            return this;
        }
    }

    public class Fyber
    {
        private string _appId;
        private string _userId;
        private string _securityToken;

        private Fyber(string appId)
        {
            _appId = appId;
        }

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        public Fyber WithUserId(string userId)
        {
            _userId = userId;
            return this;
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            _securityToken = securityToken;
            return this;
        }

        public Settings Start()
        {
            Debug.Log("Fyber started for app " + _appId + " user " + _userId + " (no ads available)");
            return new Settings();
        }
    }

    public static class User
    {
        public static bool? GdprConsent { get; private set; }

        public static void SetGdprConsent(bool consent)
        {
            GdprConsent = consent;
        }
    }

    public class VirtualCurrencyRequester
    {
        private VirtualCurrencyRequester()
        {
        }

        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        public VirtualCurrencyRequester NotifyUserOnReward(bool notify)
        {
            return this;
        }
    }

    public class RewardedVideoRequester
    {
        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify)
        {
            return this;
        }

        public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester requester)
        {
            return this;
        }

        /// <summary>
        /// The key and value are dropped, while the SDK sends them as custom parameters with the
        /// video request.
        /// </summary>
        public RewardedVideoRequester AddParameter(string key, string value)
        {
            return this;
        }

        /// <summary>No video is ever on offer: answers "not available" on the next frame.</summary>
        public void Request()
        {
            ServiceStandIns.NextFrame.Run(() => FyberCallback.RaiseAdNotAvailable(AdFormat.VIDEO));
        }
    }
}
