/*
 * Keeps the gameplay orthographic camera sized for the current aspect ratio and broadcasts its
 * visible vertical range every frame. Awake records the starting size. Update enlarges the size
 * when the aspect falls below the supported minimum, restores it otherwise, and dispatches the
 * screen bottom, the screen top and the aspect.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public class GameplayCameraEngine : MonoBehaviour, IGameplayCameraEngine
    {
        public Camera cameraHere;
        public GameObject darkenSprite;

        private float _initialCameraSize;
        private float _cameraSize;


        public GameplayCameraEngine()
        {
            GameplayerCameraUpdateSignal = new Signal<CameraUpdateValues>();
        }

        protected void Awake()
        {
            _cameraSize = cameraHere.orthographicSize;
            _initialCameraSize = _cameraSize;
        }

        public Camera GetCamera()
        {
            return cameraHere;
        }

        public void SetBackgroundDarkened(bool isDarkened)
        {
            darkenSprite.gameObject.SetActive(isDarkened);
        }

        public Signal<CameraUpdateValues> GameplayerCameraUpdateSignal { get; private set; }

        #region UnityEditorCallbacks

        protected void Update()
        {
            var aspect = ScreenService.aspectRatio;

            if (aspect < ScreenService.MIN_SUPPORTED_ASPECT)
            {
                // The size grows in inverse proportion to the aspect: with an initial size of 5, a
                // minimum of 0.5 and an aspect of 0.4, the size becomes 5 × 1.25 = 6.25.
                var modifiedCameraSize = _initialCameraSize *
                                         (ScreenService.MIN_SUPPORTED_ASPECT / aspect);
                _cameraSize = modifiedCameraSize;
                cameraHere.orthographicSize = _cameraSize;
            }
            else if (_cameraSize != _initialCameraSize)
            {
                // Revert the change with a simple assignment. 
                _cameraSize = _initialCameraSize;
                cameraHere.orthographicSize = _cameraSize;
            }
            
            float bottomY;
            float topY;
            // Orthographic size is half the view height, so these are the camera's centre y minus
            // and plus that half height.
            bottomY = cameraHere.transform.position.y - _cameraSize;
            topY = cameraHere.transform.position.y + _cameraSize;
        
            GameplayerCameraUpdateSignal.Dispatch(new CameraUpdateValues
            {
                screenBottomY = bottomY,
                screenTopY = topY,
                aspect = aspect
            });
        }
        #endregion
    }
}
