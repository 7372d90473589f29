/*
 * Drives the pigeon ship scene, which has three phases: flying to a monument, picking it up, and
 * flying away while the camera pans. On construction, the camera and monument are hidden, and
 * SetupMonument shows the monument using a button's sprite and position. Each public fly method
 * starts a coroutine that builds a DOTween sequence, stores it in _currentSequence and waits for
 * it to finish. EnableTapToSpeedUp opens a modal dialog whose button speeds up that stored
 * sequence. DisableTapToSpeedUpAndReset needs the dialog's open callback to have already stored
 * the root.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class PigeonShipRoot : SceneRoot
    {
        #region Injections
        
        [Inject] protected CommandFactory _commandFactory;
        
        #endregion

        public PigeonShip           pigeonShip;
        public PigeonShipMonument   pigeonShipMonument;
        public Camera               pigeonShipCamera;

        /// <summary>
        /// This is the last sequence started by a fly routine, and it is the only one the speed-up
        /// button affects. A newly built sequence starts at DOTween's default timeScale of 1, so a
        /// speed-up does not carry over to the next phase.
        /// </summary>
        private Sequence _currentSequence;
        /// <summary>
        /// This is set only when the dialog-open callback runs, not when EnableTapToSpeedUp is
        /// called.
        /// </summary>
        private PigeonShipTapToSpeedUpDialogRoot _tapToSpeedUpDialogRoot;
        
        #region Base overriden methods
        
        public override void OnPostConstruct()
        {
            // The camera and monument stay hidden until the monument is set up and the flight
            // begins.
            pigeonShipCamera.gameObject.SetActive(false);
            pigeonShipMonument.gameObject.SetActive(false);
        }
        
        #endregion
        
        public void SetupMonument(SpriteRenderer monumentButton)
        {
            pigeonShipMonument.gameObject.SetActive(true);
            // The monument copies the button's current sprite and world position so that it
            // visually replaces the button.
            pigeonShipMonument.spriteRenderer.sprite = monumentButton.sprite;
            pigeonShipMonument.transform.position = monumentButton.transform.position;
        }

        public Coroutine FlyToMonument(PigeonShipPath pigeonShipPath)
        {
            return StartCoroutine(FlyToMonumentRoutine(pigeonShipPath));
        }
        
        private IEnumerator FlyToMonumentRoutine(PigeonShipPath pigeonShipPath)
        {
            var fromPosition = pigeonShipPath.pigeonShipStartPosition.transform.position;
            var toPosition = pigeonShipPath.pigeonShipPickUpPosition.transform.position;
            
            _currentSequence = pigeonShip.FlyToMonumentSequence(fromPosition, toPosition);
            
            // This adds a one-second pause after arrival before the coroutine completes.
            _currentSequence.AppendInterval(1);

            yield return _currentSequence.WaitForCompletion();
        }

        public Coroutine PickUpMonumentAndFlyAway(PigeonShipPath pigeonShipPath)
        {
            return StartCoroutine(PickUpAndFlyAwayMonumentRoutine(pigeonShipPath));
        }
        
        private IEnumerator PickUpAndFlyAwayMonumentRoutine(PigeonShipPath pigeonShipPath)
        {
            var pickUpSequence = pigeonShip.PickUpMonumentSequence(pigeonShipMonument,
                pigeonShipCamera.transform);

            var flyAwaySequence = FlyAwayAndPanCameraSequence(pigeonShipPath);

            // The pick-up and fly-away phases play one after another in a single sequence, so a
            // speed-up covers both phases.
            _currentSequence = TweenFactory.CityMapSequence()
                .Append(pickUpSequence)
                .Append(flyAwaySequence);

            yield return _currentSequence.WaitForCompletion();
        }

        public Coroutine FlyAwayAndPanCamera(PigeonShipPath pigeonShipPath)
        {
            return StartCoroutine(FlyAwayAndPanCameraRoutine(pigeonShipPath));
        }
        
        private IEnumerator FlyAwayAndPanCameraRoutine(PigeonShipPath pigeonShipPath)
        {
            _currentSequence = FlyAwayAndPanCameraSequence(pigeonShipPath);
            yield return _currentSequence.WaitForCompletion();
        }

        private Sequence FlyAwayAndPanCameraSequence(PigeonShipPath pigeonShipPath)
        {
            var flyAwayPosition = pigeonShipPath.pigeonShipEndPosition.transform.position;
            var flyAwaySequence = TweenFactory.CityMapSequence()
                .Append(pigeonShip.FlyAwaySequence(flyAwayPosition));

            var cameraEndPositionGizmo = pigeonShipPath.cameraEndPosition;
            // Paths without a camera end point move only the ship, and the camera stays where it
            // is.
            if (cameraEndPositionGizmo != null)
            {
                var panCameraTween = PanCameraTween(cameraEndPositionGizmo.transform);
                // Join starts the camera pan at the same time as the fly-away tween rather than
                // after it.
                flyAwaySequence.Join(panCameraTween);
            }

            return flyAwaySequence;
        }

        private Tween PanCameraTween(Transform cameraEndPositionTransform)
        {
            var from = pigeonShipCamera.transform.position;
            var endpointPosition = cameraEndPositionTransform.position;
            // This keeps the camera's own z so that only x and y change and the view depth is
            // unaffected.
            var to = new Vector3(endpointPosition.x, endpointPosition.y, from.z);

            var distanceCoveredPerSecond = 3f;
            
            // The pan moves at a fixed speed rather than over a fixed time. For example, 6 units
            // at 3 per second gives a 2-second pan.
            var duration = Vector3.Distance(from, to) / distanceCoveredPerSecond;

            return TweenFactory.CityMapSequence()
                .Append(pigeonShipCamera.transform.DOMove(to, duration).SetEase(Ease.InOutSine));
        }

        public void EnableTapToSpeedUp()
        {
            _commandFactory.Get<ShowModalDialogCommand<PigeonShipTapToSpeedUpDialogRoot>>()
                .ExecuteAsync(HandleOpenTapDialog, null);
        }

        private void HandleOpenTapDialog(PigeonShipTapToSpeedUpDialogRoot tapRoot)
        {
            _tapToSpeedUpDialogRoot = tapRoot;
            _tapToSpeedUpDialogRoot.button.AddClickListener(HandleTapButton);
        }

        public void DisableTapToSpeedUpAndReset()
        {
            // This restores normal speed before the dialog is dismissed, in case the player
            // tapped.
            SetCurrentSequenceTimeScale(1f);
            _tapToSpeedUpDialogRoot.Dismiss();
        }

        private void HandleTapButton()
        {
            // This plays the remainder of the current sequence seven times as fast. Tapping again
            // keeps it at 7.
            SetCurrentSequenceTimeScale(7f);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.pigeon_skip);
        }
        
        private void SetCurrentSequenceTimeScale(float timeScale)
        {
            // Taps made before any sequence has started are ignored.
            if (_currentSequence != null)
                _currentSequence.timeScale = timeScale;
        }
    }
}
