/*
 * Shows a blocking "purchase in progress" overlay after an optional delay, and removes it on Hide,
 * on the close button, or when a pending show is cancelled. ShowAfterDelay starts a real-time
 * wait. If nothing clears _isWaitingToShow during the wait, the overlay registers for back-button
 * handling, animates its label, starts a timeout and fades in. Hide fades out a shown overlay and
 * then runs Cleanup, which the close button also calls directly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
  public class PurchaseInProgressRoot : SceneRoot, IBackButtonHandler {
    public Canvas canvas;
    public CanvasGroup canvasGroup;
    public Button closeButton;
    public AnimatedLoadingLabel loadingLabel;

    /// <summary>
    /// A new one is added to this GameObject on every show. Cleanup stops its routine so the
    /// timeout warning does not fire after the overlay is gone.
    /// </summary>
    TimeoutBehaviour _timeoutBehaviour;
    Tween _canvasAnimationTween;

    const float TIMEOUT = 60f;

    /// <summary>
    /// Set at the start of a delayed show and cleared by Cleanup or HideRoutine, so hiding during
    /// the delay cancels the show.
    /// </summary>
    bool _isWaitingToShow = false;

    public override void OnPostConstruct() {
      base.OnPostConstruct();

      closeButton.AddClickListener(HandleCloseButton);

      canvasGroup.alpha = 0;
      BlockInput(false);
    }

    /// <summary>
    /// Passing false lets clicks pass through the hidden overlay, and passing true makes the
    /// overlay catch them.
    /// </summary>
    void BlockInput(bool isInteractive) {
      canvasGroup.interactable = isInteractive;
      canvasGroup.blocksRaycasts = isInteractive;
    }

    void HandleCloseButton() {
      Cleanup();
    }

    void Cleanup() {
      _isWaitingToShow = false;

      canvasGroup.alpha = 0;
      BlockInput(false);

      if (_timeoutBehaviour != null) {
        _timeoutBehaviour.StopTimeoutRoutine();
      }
      BackButtonHandler.PopBackButtonHandler(this);
    }

    void OnDestroy() {
      BackButtonHandler.PopBackButtonHandler(this);
    }

    IEnumerator ShowCloseButtonAfterDelayRoutine(float delay) {
      closeButton.gameObject.SetActive(false);

      yield return new WaitForSecondsRealtime(delay);

      closeButton.gameObject.SetActive(true);

      // DOFade with From starts the button image at alpha zero and fades it back to its current
      // alpha over 0.1 s.
      TweenFactory.UISequence()
        .Append(closeButton.image.DOFade(0f, 0.1f).From());
    }

    public void ShowAfterDelay(float delay) {
      this.StartCoroutine(ShowAfterDelayRoutine(delay));
    }

    IEnumerator ShowAfterDelayRoutine(float delay) {

      canvasGroup.alpha = 0;
      // Input is blocked before the wait, so taps during the delay do not reach the UI underneath,
      // even though the overlay is still invisible.
      BlockInput(true);

      _isWaitingToShow = true;

      // The wait uses real time, so the delay still elapses when Time.timeScale is zero.
      yield return new WaitForSecondsRealtime(delay);

      if (!_isWaitingToShow) {
        yield break;
      }

      BackButtonHandler.PushBackButtonHandler(this);
      loadingLabel.StartAnimating(LocaKeys.LOADING_loading);
      AddTimeoutTracking();
      this.StartCoroutine(ShowCloseButtonAfterDelayRoutine(TIMEOUT));

      _canvasAnimationTween = TweenFactory.UISequence()
        .Append(canvasGroup.DOFade(1f, 0.2f));

      _isWaitingToShow = false;
    }

    void AddTimeoutTracking() {
      _timeoutBehaviour = gameObject.AddComponent<TimeoutBehaviour>();
      _timeoutBehaviour.StartTimeoutRoutine(TIMEOUT,
        (float waitingTime) => {
          SBDebug.LogWarning("Puchase in progress timeout", waitingTime.ToString());
        }
      );
    }

    public Coroutine Hide() {
      return this.StartCoroutine(HideRoutine());
    }

    IEnumerator HideRoutine() {
      _isWaitingToShow = false;

      if (_canvasAnimationTween != null) {
        _canvasAnimationTween.Kill();

        yield return TweenFactory.UISequence()
          .Append(canvasGroup.DOFade(0f, 0.1f))
          .WaitForCompletion();
      }

      Cleanup();
    }

    public void OnBackButton() {
    }
  }
}
