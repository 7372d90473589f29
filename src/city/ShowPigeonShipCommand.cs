/*
 * Runs the pigeon ship cutscene over the city. It loads the pigeon ship scene additively, lets the
 * subclass prepare it, and focuses the city camera on the pick-up point. It then hands rendering
 * to the pigeon ship camera and plays the flight, a character speech and a closing animation
 * before handing the camera back. Subclasses choose the path, setup, speech and end animation, and
 * nothing runs when the background has no pigeon ship gizmos.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city.config;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.city
{
    public abstract class ShowPigeonShipCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;
        [Inject]
        protected ICityEngine _cityEngine;

        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }
        
        private IEnumerator Run()
        {
            CityBackgroundRoot backgroundRoot = SceneRoot.GetInstance<CityBackgroundRoot>();
            PigeonShipGizmos pigeonShipGizmos = backgroundRoot.pigeonShipGizmos;
            if(pigeonShipGizmos)
            {
                // The focus point lands 3 units below the pick-up position.
                var PICK_UP_FOCUS_OFFSET = new Vector3(0, -3.0f);

                // Input stays locked only through loading, setup and camera focusing. It is
                // released before the animations so that taps can speed them up.
                var lockInputToken = _blockInputEngine.LockInput("Pigeon ship story animation part 1");

                var loadPigeonShipCommand = _commandFactory.Get<LoadSceneAdditiveCommand<PigeonShipRoot>>();
                yield return loadPigeonShipCommand.ExecuteAsync();

                var pigeonShipRoot = loadPigeonShipCommand.LoadedSceneRoot;
                Setup(pigeonShipRoot);
                
                PigeonShipPath pigeonPath = GetPigeonShipPath(pigeonShipGizmos);
                var positionToFocus = pigeonPath.pigeonShipPickUpPosition.transform.position + PICK_UP_FOCUS_OFFSET;

                // The zoom is started without being awaited; the routine waits only for the focus
                // move.
                _cityEngine.Zoom(0.8f, 0.5f);
                yield return _cityEngine.FocusOnPosition(positionToFocus, 0.5f);
                
                Camera pigeonShipCamera = pigeonShipRoot.pigeonShipCamera;
                // The returned token is what gives the render job back at the end, after the end
                // animation.
                var cameraJobToken = _cityEngine.HandOverCameraRenderJobTo(pigeonShipCamera);
                pigeonShipCamera.gameObject.SetActive(true);
              
                _blockInputEngine.UnlockInput(lockInputToken);

                pigeonShipRoot.EnableTapToSpeedUp();
              
                yield return RunPigeonShipStartAnimation(pigeonShipRoot, pigeonPath);

                // Tap-to-speed-up is enabled only while an animation plays, and it is disabled and
                // reset around the speech.
                pigeonShipRoot.DisableTapToSpeedUpAndReset();
                
                yield return RunCharacterSpeechRoutine();

                pigeonShipRoot.EnableTapToSpeedUp();

                yield return RunPigeonShipEndAnimation(pigeonShipRoot, pigeonPath);
                
                pigeonShipRoot.DisableTapToSpeedUpAndReset();

                // Hands the render job back with the pigeon camera's final position, then hides
                // that camera.
                cameraJobToken.HandBackJob(pigeonShipCamera.transform.position);
                pigeonShipCamera.gameObject.SetActive(false);
            }
        }

        protected abstract PigeonShipPath GetPigeonShipPath(PigeonShipGizmos pigeonShipGizmos);
        protected abstract void Setup(PigeonShipRoot pigeonShipRoot);
        protected abstract Coroutine RunCharacterSpeechRoutine();
        protected abstract Coroutine RunPigeonShipEndAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath);
        
        private static Coroutine RunPigeonShipStartAnimation(PigeonShipRoot pigeonShipRoot, PigeonShipPath pigeonShipPath)
        {
            return pigeonShipRoot.FlyToMonument(pigeonShipPath);
        }
    }
}
