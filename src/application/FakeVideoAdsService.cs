/*
 * Simulates the ad service with timed coroutines. Refresh moves through RefreshingOffers to
 * OffersAvailable or OffersUnavailable after _refreshTime seconds, and ShowAd reports
 * CompletedOffer after three seconds while using up one of availableVideoCount. Every SetStatus
 * call dispatches, even when the state does not change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.application
{
  public class FakeVideoAdsService : MonoBehaviour, IVideoAdsService, IInjectable
  {
    public Signal<VideoAdsService.State> VideoAdsStatusUpdatedSignal { get; private set; }

    public int availableVideoCount = 5;

    private VideoAdsService.State _state;
    private float _refreshTime = 3.0f;

    public void Init(List<string> deviceBlacklist, IUserSettingsService userSettingsService)
    {
      // The signal exists only after Init, so Init must run before any status change or listener
      // registration.
      VideoAdsStatusUpdatedSignal = new Signal<VideoAdsService.State>();
      SetStatus(VideoAdsService.State.Idle);
    }

    public void Refresh(bool shouldNotifyUserOnReward = false)
    {
      StartCoroutine(RefreshRoutine());
    }

    public void ShowAd()
    {
      StartCoroutine(ShowAdRoutine());
    }

    public VideoAdsService.State GetState()
    {
      return _state;
    }

    private IEnumerator ShowAdRoutine()
    {
      yield return new WaitForSecondsRealtime(3);

      SetStatus(VideoAdsService.State.CompletedOffer);
      availableVideoCount--;
    }

    private IEnumerator RefreshRoutine()
    {
      SetStatus(VideoAdsService.State.RefreshingOffers);

      yield return new WaitForSecondsRealtime(_refreshTime);

      // Example: with the default count of 5, five shown ads bring it to 0 and the next refresh
      // reports OffersUnavailable.
      SetStatus(availableVideoCount <= 0 ? VideoAdsService.State.OffersUnavailable : VideoAdsService.State.OffersAvailable);
    }

    private void SetStatus(VideoAdsService.State state)
    {
      _state = state;
      VideoAdsStatusUpdatedSignal.Dispatch(_state);
    }

    /// <summary>
    /// Calls to these methods are removed at compile time unless SPIRIT_BUBBLES_CI is defined.
    /// </summary>
    [Conditional("SPIRIT_BUBBLES_CI")]
    public void CI_SetStatus(VideoAdsService.State state)
    {
      SetStatus(state);
    }

    [Conditional("SPIRIT_BUBBLES_CI")]
    public void CI_SetRefreshTime(float newRefreshTime)
    {
      _refreshTime = newRefreshTime;
    }
  }
}
