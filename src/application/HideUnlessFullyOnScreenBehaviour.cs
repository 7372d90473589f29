/*
 * Deactivates each target RectTransform unless all four of its world corners map inside the screen
 * rectangle, and rechecks only when the screen aspect ratio changes.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.application {
    public class HideUnlessFullyOnScreenBehaviour : MonoBehaviour {       
        public RectTransform[] targets;
        public Camera canvasCamera;

        private float _previousAspectRatio;

        protected IEnumerator Start() {
            // Waiting one frame and then zeroing the stored ratio forces Update to recheck after
            // the first frame, even if that ratio was already recorded.
            yield return null;
            _previousAspectRatio = 0;
        }

        protected void Update() {
            float currentAspectRatio = ScreenService.aspectRatio;
            if (_previousAspectRatio != currentAspectRatio) {
                _previousAspectRatio = currentAspectRatio;

                for (int i = 0; i < targets.Length; ++i) {
                    RectTransform rectTransform = targets[i];
                    int cornersVisibleCount = CountCornersVisibleFrom(rectTransform, canvasCamera);
                    // A target partly off screen, with for example 3 of 4 corners visible, is
                    // hidden. Hidden targets are still measured on later changes, so they reappear
                    // once a new aspect ratio brings them fully on screen.
                    rectTransform.gameObject.SetActive(cornersVisibleCount == 4);
                }
            }
        }

        private static int CountCornersVisibleFrom(RectTransform rectTransform, Camera camera) {
            Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height);

            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);

            int visibleCorners = 0;
            for (int i = 0; i < corners.Length; ++i) {
                Vector3 screenPoint;

                // Without a camera, RectTransformUtility maps world points straight to screen
                // points, as for a screen-space overlay canvas.
                if (camera) {
                    screenPoint = camera.WorldToScreenPoint(corners[i]);
                } else {
                    screenPoint = RectTransformUtility.WorldToScreenPoint(camera, corners[i]);
                }

                if (screenBounds.Contains(screenPoint)) {
                    visibleCorners++;
                }
            }

            return visibleCorners;
        }
    }
}
