using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {
  /// <summary>
  /// Scrolls the camera from above the level down to its start; a tap or drag speeds up the rest of
  /// the way.
  /// </summary>
  public class ShowLevelOverviewCommand : AsyncCommand {
    [Inject] protected LevelScrollModel _levelScrollModel;
    [Inject] protected IGameplayInputEngine _gameplayInputEngine;
    [Inject] protected IGameplayCameraEngine _gameplayCameraEngine;
    [Inject] protected ILevelScrollEngine _levelScrollEngine;
    [Inject] protected GameplayUISignals _gameplayUISignals;

    private bool _hasTappedOrDragged = false;

    /// <summary>
    /// Scroll speed in world units per second.
    /// </summary>
    private const float OVERVIEW_SPEED = 3f;
    private const float QUICK_OVERVIEW_COEFFICIENT = 12f;
    private const float MAX_WAIT_TIME = 3f;

    protected override IEnumerator Run() {
      _hasTappedOrDragged = false;
      _gameplayInputEngine.TapSignal.AddListener(HandleTap);
      _gameplayInputEngine.DragSignal.AddListener(HandleDrag);

      _gameplayUISignals.toUI.showScrollSkipMessage.Dispatch();

      // The scroll state is restored at the end so this stays invisible to later logic.
      var oldLevelScrollState = _levelScrollModel.state;
      _levelScrollModel.state = LevelScrollState.WaitingForOverviewToFinish;

      var cameraTransform = _gameplayCameraEngine.GetCamera().transform;
      var targetPosition = cameraTransform.position;
      // Starts DistanceAllowedToMove above the start, e.g. 12 units takes 4 seconds at speed 3.
      cameraTransform.position = cameraTransform.position + Vector3.up * _levelScrollEngine.DistanceAllowedToMove;
      while (cameraTransform.position.y > targetPosition.y && !_hasTappedOrDragged) {
        cameraTransform.Translate(Vector3.down * OVERVIEW_SPEED * Time.deltaTime);
        yield return null;
      }

      // Listeners are removed before the fast finish, so later taps do nothing.
      _gameplayInputEngine.TapSignal.RemoveListener(HandleTap);
      _gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);


      _gameplayUISignals.toUI.hideScrollSkipMessage.Dispatch();

      if (cameraTransform.position.y > targetPosition.y) {
        // even faster zoomy overview to the level start
        var quickLeftOverviewTime = (cameraTransform.position.y - targetPosition.y) / (QUICK_OVERVIEW_COEFFICIENT * OVERVIEW_SPEED);
        // cap it at max waiting time
        quickLeftOverviewTime = Mathf.Min(quickLeftOverviewTime, MAX_WAIT_TIME);
        yield return TweenFactory.GameplaySequence()
            .Append(cameraTransform.DOMove(targetPosition, quickLeftOverviewTime))
            .WaitForCompletion();
      }

      // Disabled before the pause wait so the pause menu cannot be opened again from here.
      _gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(false);

      // problem: Pause menu can be opened while we are still doing the overview
      // this violates some invariants in the gameplay which expects us to not pause while doing the overview
      // this is a soft-lock, because the gameplay never starts so the player never gets control back
      var sentWarning = false;
      while (Time.timeScale <= 0) {
        if (!sentWarning) {
          SBDebug.LogWarning("Pause overview routine because of pause menu!");
          sentWarning = true;
        }
        yield return null;
      }

      // jumpy jump to hard level start if we did not already arrive
      cameraTransform.position = targetPosition;

      _levelScrollModel.state = oldLevelScrollState;
      // The overview is over: the pause menu may open again.
      _gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(true);
    }

    private void HandleTap(Vector2 position) {
      _hasTappedOrDragged = true;
    }

    private void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState dragInputState) {
      _hasTappedOrDragged = true;
    }
  }
}
