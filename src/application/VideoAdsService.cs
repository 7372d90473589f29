/*
 * Wraps the FyberPlugin rewarded-video SDK in a single State value that other code polls with
 * GetState or follows through VideoAdsStatusUpdatedSignal. Init starts the SDK and may start a
 * mediation warm-up, and Refresh requests an offer. SDK callbacks subscribed in OnEnable set
 * OffersAvailable, OffersUnavailable, Error or a finished-ad result, and ShowAd plays the stored
 * offer. Init, Refresh and ShowAd first check the videoAds feature flag and do nothing when it is
 * off. State changes go through SetState, which dispatches only when the value differs.
 */
using System.Collections;
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using Alsanor.Signals;

namespace fenlevio.application {
  public class VideoAdsService : MonoBehaviour, IVideoAdsService, IInjectable
  {
    public enum State {
      Idle, WarmingUpMediation, RefreshingOffers,
      OffersAvailable, OffersUnavailable,
      AbortedOffer, CompletedOffer,
      Error, DeviceBlacklisted
    }

    private const string APP_ID = "YOUR_FYBER_APP_ID";
    private const string SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";

    private const string RESULT_CLOSE_FINISHED = "CLOSE_FINISHED";
    private const string RESULT_CLOSE_ABORTED = "CLOSE_ABORTED";
    private const string RESULT_ERROR = "ERROR";

    /// <summary>
    /// Collected native error messages are logged once the count passes this value, that is on the
    /// sixth error.
    /// </summary>
    private const int FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH = 5;

    /// <summary>
    /// Query parameter sent with each offer request, carrying the warm-up seconds used: 0 if no
    /// warm-up ran, otherwise 10.
    /// </summary>
    private const string FYBER_PARAMETER_WARM_UP_MEDIATORS_TIME = "pub0";
    private const int WARM_UP_MEDIATORS_TIME_SECONDS = 10;

    private FyberPlugin.Settings _settings;
    private Ad _videoAd;

    private State _state;

    private Signal<State> _videoAdsStatusUpdatedSignal = new Signal<State>();
    public Signal<State> VideoAdsStatusUpdatedSignal {
      get { return _videoAdsStatusUpdatedSignal; }
    }

    private List<string> _deviceBlacklist;

    private int _fyberNativeExceptionCounter;
    private string _fyberNativeExceptionsMessages = string.Empty;

    private bool _isInit;

    private int _warmUpMediatorTimeUsed;
    private bool _didRequestVideoWhileWarmingUp;

    /// <summary>
    /// These subscriptions pair with the removals in OnDisable, so a disabled service gets no SDK
    /// callbacks and re-enabling does not add duplicate handlers.
    /// </summary>
    private void OnEnable() {
      FyberCallback.AdAvailable += OnAdAvailable;
      FyberCallback.AdNotAvailable += OnAdNotAvailable;
      FyberCallback.RequestFail += OnRequestFail;
      FyberCallback.AdStarted += OnAdStarted;
      FyberCallback.AdFinished += OnAdFinished;
      FyberCallback.NativeError += OnNativeError;
    }

    private void OnDisable()
    {
      FyberCallback.AdAvailable -= OnAdAvailable;
      FyberCallback.AdNotAvailable -= OnAdNotAvailable;
      FyberCallback.RequestFail -= OnRequestFail;
      FyberCallback.AdStarted -= OnAdStarted;
      FyberCallback.AdFinished -= OnAdFinished;
      FyberCallback.NativeError -= OnNativeError;
    }

    public void Init(List<string> deviceBlacklist, IUserSettingsService userSettingsService)
    {
      FeatureFlags featureFlags = FeatureFlagsContainer.Instance;
      if (!featureFlags.videoAds)
      {
        return;
      }

      // _isInit turns true only when the SDK returns settings, so a failed start lets a later Init
      // call try again.
      if (_isInit)
      {
        return;
      }

      SBDebug.AddBreadcrumb("VIDEO ADS : INIT");
      // On a fresh instance _state is already Idle, the enum's first value, so this dispatches
      // nothing.
      SetState(State.Idle);

      _deviceBlacklist = deviceBlacklist;

      // A default ad consent is written only when none has been set up, and before the SDK starts.
      if (!userSettingsService.HasSetupFyberGDPRAdConsent())
      {
        userSettingsService.SetGDPRAdConsent(UserSettingsService.GDPR_CONSENT_DEFAULT);
      }

      _settings = Fyber.With(APP_ID).WithUserId(Authentication.GetUserContext().user_id).WithSecurityToken(SECURITY_TOKEN).Start();

      if (_settings != null)
      {
        _settings.NotifyUserOnReward(remote : false);
        _settings.NotifyUserOnCompletion(remote: false);
        _isInit = true;
      }
      else
      {
        SBDebug.LogError("VIDEO ADS : INITIALISATION FAILED");
      }

      if (featureFlags.warmUpVideoAdsMediators)
      {
        StartCoroutine(WarmUpMediation(WARM_UP_MEDIATORS_TIME_SECONDS));
      }
    }

    /// <summary>
    /// Holds the state at WarmingUpMediation for warmUpTime seconds, during which Refresh only
    /// records the request. Afterwards it returns to Idle only if nothing else, such as a native
    /// error, changed the state meanwhile, then replays a deferred Refresh.
    /// </summary>
    private IEnumerator WarmUpMediation(int warmUpTime)
    {
      _warmUpMediatorTimeUsed = warmUpTime;
      SetState(State.WarmingUpMediation);

      yield return new WaitForSecondsRealtime(warmUpTime);

      if (_state == State.WarmingUpMediation)
      {
        SetState(State.Idle);
      }

      if (_didRequestVideoWhileWarmingUp)
      {
        Refresh();
      }
    }

    private void OnNativeError(string message)
    {
      _fyberNativeExceptionCounter++;
      // Messages are appended with a trailing space. Example: six errors produce one warning
      // listing all six, then the counter and text reset.
      _fyberNativeExceptionsMessages += $"{message} ";

      if (_fyberNativeExceptionCounter > FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH)
      {
        string exception = string.Format("VIDEO ADS : {0} NATIVE EXCEPTIONS OCCURED : {1}", _fyberNativeExceptionCounter, _fyberNativeExceptionsMessages);
        SBDebug.LogWarning(exception);

        _fyberNativeExceptionsMessages = string.Empty;
        _fyberNativeExceptionCounter = 0;
      }

      // SetState skips unchanged values, so a run of native errors dispatches Error only once.
      SetState(State.Error);
    }

    public void Refresh(bool shouldNotifyUserOnReward = false)
    {
      FeatureFlags featureFlags = FeatureFlagsContainer.Instance;
      if (!featureFlags.videoAds)
      {
        return;
      }

      // Deferred: WarmUpMediation calls Refresh again when its wait ends.
      if (_state == State.WarmingUpMediation)
      {
        _didRequestVideoWhileWarmingUp = true;
        return;
      }

      // The blacklist is checked on every call, so a blacklisted model reaches no request here and
      // is set to DeviceBlacklisted.
      if (_deviceBlacklist != null && _deviceBlacklist.Contains(SystemInfo.deviceModel))
      {
        SBDebug.AddBreadcrumb($"VIDEO ADS : DON'T SHOW VIDEO ADS BECAUSE {SystemInfo.deviceModel} IS BLACKLISTED");
        SetState(State.DeviceBlacklisted);
      } else if (_state != State.RefreshingOffers) {
        SBDebug.AddBreadcrumb($"VIDEO ADS : REFRESH USING DEVICE {SystemInfo.deviceModel}");
        SetState(State.RefreshingOffers);

        string warmUpMediationTimeParameterValue = _warmUpMediatorTimeUsed.ToString();

        VirtualCurrencyRequester vcRequester = VirtualCurrencyRequester.Create().NotifyUserOnReward(shouldNotifyUserOnReward);
        RewardedVideoRequester blockingRequester = RewardedVideoRequester.Create();
        // The same shouldNotifyUserOnReward flag controls both the reward and the completion
        // notification of this request.
        blockingRequester.NotifyUserOnCompletion(shouldNotifyUserOnReward).WithVirtualCurrencyRequester(vcRequester).AddParameter(FYBER_PARAMETER_WARM_UP_MEDIATORS_TIME, warmUpMediationTimeParameterValue).Request();
      }
    }

    public void ShowAd()
    {
      if (!FeatureFlagsContainer.Instance.videoAds)
      {
        return;
      }

      // The stored offer is started once and cleared, so a second ShowAd before the next
      // OffersAvailable does nothing and changes no state.
      if (_videoAd != null)
      {
        _videoAd.Start();
        _videoAd = null;
      }
    }

    public State GetState()
    {
      return _state;
    }

    private void OnAdAvailable(Ad ad)
    {
      // Only video-format callbacks touch the state, here and in OnAdNotAvailable, OnAdStarted and
      // OnAdFinished.
      if (ad.AdFormat == AdFormat.VIDEO)
      {
        _videoAd = ad;
        SetState(State.OffersAvailable);
      }
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
      if (adFormat == AdFormat.VIDEO)
      {
        SetState(State.OffersUnavailable);
      }
    }

    private void OnRequestFail(RequestError error)
    {
      SBDebug.AddBreadcrumb("VIDEO ADS : REQUEST FAILED : " + error.Description);
      SetState(State.Error);
    }

    private void OnAdStarted( Ad ad )
    {
      if (ad.AdFormat == AdFormat.VIDEO)
      {
        SBDebug.AddBreadcrumb("VIDEO ADS : VIDEO AD STARTED");
      }
    }

    private void OnAdFinished( AdResult result )
    {
      if (result.AdFormat == AdFormat.VIDEO)
      {
        SBDebug.AddBreadcrumb("VIDEO ADS : AD FINISHED WITH RESULT : " + result.Message);
        // Status OK with CLOSE_ABORTED becomes AbortedOffer, and CLOSE_FINISHED becomes
        // CompletedOffer. Any other message, such as ERROR, and any non-OK status become Error.
        if (result.Status == AdStatus.OK)
        {
          switch (result.Message)
          {
            case RESULT_CLOSE_ABORTED:
              SetState(State.AbortedOffer);
              break;
            case RESULT_CLOSE_FINISHED:
              SetState(State.CompletedOffer);
              break;
            default:
              SBDebug.AddBreadcrumb("VIDEO ADS : ERROR PLAYING VIDEO : " + result.Message);
              SetState(State.Error);
              break;
          }
        }
        else
        {
          SBDebug.LogError("VIDEO ADS : ERROR PLAYING VIDEO", result.Message);
          SetState(State.Error);
        }
      }
    }

    private void SetState(State newState)
    {
      if (newState != _state)
      {
        _state = newState;
        BroadcastState();
      }
    }

    private void BroadcastState()
    {
      _videoAdsStatusUpdatedSignal.Dispatch(_state);
    }
  }
}
