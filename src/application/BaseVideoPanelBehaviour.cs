/*
 * Drives a watch-video panel by polling. Once _isConfigured is true, a coroutine started on enable
 * calls UpdateUI every 0.3 seconds of real time. UpdateUI reads the daily limit, the reachability
 * service and the ad service state, then shows either the watch button or the no-videos message,
 * sets whether the button can be clicked and toggles the activity indicator. SetToWatchingState
 * flips the watching flag and refreshes the UI in the same call. Nothing here assigns the services
 * or _isConfigured, so they must be set before the panel shows anything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using Alsanor.Signals;

namespace fenlevio.application
{
  public abstract class BaseVideoPanelBehaviour : MonoBehaviour
  {
    public Button watchVideoButton;
    public TMPro.TextMeshProUGUI noVideosMessage;
    public GameObject activityIndicator;

    protected IVideoAdsService _videoAdsService;
    protected IReachabilityService _reachabilityService;
    protected IVideoAdsInventoryReadonly _videoAdsInventory;

    protected bool _isWatchingVideo;
    protected bool _isConfigured;

    private const float UPDATE_UI_INTERVAL = 0.3f;

    protected abstract bool CanWatchMoreVideosToday();

    public ButtonSignal watchVideoSignal = new ButtonSignal();
    public Signal watchVideoBecameAvailableSignal = new Signal();

    private void Awake()
    {
      watchVideoSignal.BindToButton(watchVideoButton);
    }

    private void OnEnable()
    {
      StartCoroutine(UpdateStateRoutine());
    }

    private IEnumerator UpdateStateRoutine()
    {
      var waitInstruction = new ReusableWaitForSecondsRealtime(UPDATE_UI_INTERVAL);

      while (true)
      {
        if (_isConfigured)
        {
          UpdateUI();
          yield return waitInstruction;
        }
        else
        {
          yield return null;
        }
      }
    }

    protected void UpdateUI()
    {
      if (!_isConfigured)
      {
        return;
      }

      var canWatchStateVisible = CanWatchMoreVideosToday() && _reachabilityService.IsOnline;
      // Example: daily limit left, online, not watching and state OffersAvailable gives a visible,
      // clickable button. With RefreshingOffers instead, the button stays visible but disabled and
      // the indicator shows.
      var canWatchCurrently = canWatchStateVisible && !_isWatchingVideo && AreVideoAdsAvailable();
      var showActivityIndicator = IsRefreshingVideoAds() || _isWatchingVideo;

      watchVideoButton.gameObject.SetActive(canWatchStateVisible);
      noVideosMessage.gameObject.SetActive(!canWatchStateVisible);

      SetWatchButtonEnabled(canWatchCurrently);
      activityIndicator.SetActive(showActivityIndicator);
    }

    public void SetToWatchingState(bool isWatching)
    {
      _isWatchingVideo = isWatching;
      UpdateUI();
    }

    protected void SetWatchButtonEnabled(bool isEnabled)
    {
      watchVideoButton.interactable = isEnabled;

      // This dispatches on every call with true, so while the button stays enabled, listeners hear
      // the signal again on each 0.3-second tick.
      if (isEnabled)
      {
        watchVideoBecameAvailableSignal.Dispatch();
      }
    }

    private bool IsRefreshingVideoAds()
    {
      var adsState = _videoAdsService.GetState();
      return adsState == VideoAdsService.State.RefreshingOffers || adsState == VideoAdsService.State.WarmingUpMediation;
    }

    private bool AreVideoAdsAvailable()
    {
      return _videoAdsService.GetState() == VideoAdsService.State.OffersAvailable;
    }
  }
}
