/*
 * Stretches the target's height on screens narrower than the minimum supported aspect. It
 * recomputes whenever the aspect ratio changes and always starts from the height recorded in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application {
    public class ResizeOnTallScreensBehaviour : MonoBehaviour {
        public RectTransform target;
        public UnityEngine.UI.CanvasScaler canvasScaler;
        public bool resizeInBothDirections;

        private float _previousAspectRatio, _initialHeight;

        protected void Awake() {
            _initialHeight = target.sizeDelta.y;
        }

        protected void LateUpdate() {
            float currentAspectRatio = ScreenService.aspectRatio;
            if (_previousAspectRatio != currentAspectRatio) {
                _previousAspectRatio = currentAspectRatio;
                Resize();
            }
        }

        private void Resize() {
            float currentAspectRatio = ScreenService.aspectRatio;
            float newHeight = _initialHeight;

            if (currentAspectRatio < ScreenService.MIN_SUPPORTED_ASPECT) { //16:9
                // Extra height is the reference height scaled by how much taller the screen is.
                // For example, a reference height of 1920 with MIN/current = 1.25 adds 480, which
                // is halved to 240 unless resizing in both directions.
                float heightToIncrease = canvasScaler.referenceResolution.y * ((ScreenService.MIN_SUPPORTED_ASPECT / currentAspectRatio) - 1);

                if (!resizeInBothDirections) {
                    heightToIncrease /= 2;
                }

                newHeight += heightToIncrease;
            }

            // At or above the minimum aspect, the initial height is restored.
            target.sizeDelta = new Vector2(target.sizeDelta.x, newHeight);
        }
    }
}
