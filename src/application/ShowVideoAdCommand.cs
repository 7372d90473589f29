/*
 * Plays one video ad as an awaitable coroutine. ExecuteAsync records the origin and gameplay flag,
 * lowers audio, subscribes to the ad service's status signal and asks it to show the ad, then
 * waits frame by frame until the first status change ends the wait. Afterwards it requests a fresh
 * ad refresh and restores audio, and Result holds End, Fail or Cancel. Each outcome is sent to
 * tracking with the whole seconds spent.
 */
using UnityEngine;
using System.Collections;

using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.application
{
  public class ShowVideoAdCommand : BaseAsyncCommand
  {
    [Inject] protected IVideoAdsService _videoAdsService;
    [Inject] protected IAudioEngine _audioEngine;

    private string _origin;
    private bool _inGameplay;

    private bool _isShowingAd;
    private float _adStartTime;

    public enum ShowResult
    {
      End, Fail, Cancel
    }

    public ShowResult Result { get; private set; }

    public Coroutine ExecuteAsync(string origin, bool inGameplay)
    {
      _origin = origin;
      _inGameplay = inGameplay;
      return StartCoroutine(Run());
    }

    private IEnumerator Run()
    {
      SBDebug.AddBreadcrumb("ShowVideoAdCommand: Starting");

      _audioEngine.SetAudioToLow();

      Track("start");
      _isShowingAd = true;
      _adStartTime = Time.realtimeSinceStartup;
      // Subscribing before ShowAd means a status change dispatched during the ShowAd call is still
      // caught.
      _videoAdsService.VideoAdsStatusUpdatedSignal.AddListener(HandleVideoAdsStatusUpdated);
      _videoAdsService.ShowAd();

      while (_isShowingAd)
      {
        yield return null;
      }

      _commandFactory.Get<RefreshVideoAdsCommand>().Execute();

      _audioEngine.ResumeLoweredAudio();

      SBDebug.AddBreadcrumb("ShowVideoAdCommand: Finished");
    }

    private void HandleVideoAdsStatusUpdated(VideoAdsService.State newState)
    {
      // The listener removes itself at once, so only the first state change after ShowAd decides
      // the result. States such as RefreshingOffers or Idle fall to the default branch as a Fail
      // with a warning.
      _videoAdsService.VideoAdsStatusUpdatedSignal.RemoveListener(HandleVideoAdsStatusUpdated);

      switch (newState)
      {
        case VideoAdsService.State.CompletedOffer:
          FinishShowingWithResult(ShowResult.End);
          break;
        case VideoAdsService.State.AbortedOffer:
          FinishShowingWithResult(ShowResult.Cancel);
          break;
        case VideoAdsService.State.OffersUnavailable:
        case VideoAdsService.State.Error:
        case VideoAdsService.State.DeviceBlacklisted:
          FinishShowingWithResult(ShowResult.Fail);
          break;
        default:
          FinishShowingWithResult(ShowResult.Fail);
          SBDebug.LogWarning("Unexpected VideoAdsService state while watching an ad", newState.ToString());
          break;
      }
    }

    private void FinishShowingWithResult(ShowResult result)
    {
      switch (result)
      {
        case ShowResult.End:
          Track("end");
          break;
        case ShowResult.Fail:
          Track("fail");
          break;
        case ShowResult.Cancel:
          Track("cancel");
          break;
      }

      _isShowingAd = false;
      Result = result;
    }

    private void Track(string userAction, int netLives = 0)
    {
      // Truncates to whole seconds: 3.8 seconds in the ad becomes 3.
      int timeInAd = (int) (Time.realtimeSinceStartup - _adStartTime);
      VideoAdTrackingData command = new VideoAdTrackingData(_inGameplay, timeInAd, _origin, "fyber", userAction, netLives);

      _commandFactory.Get<TrackVideoAdCommand>().Execute(command);
    }
  }
}
