/*
 * Re-applies ScreenService canvas scaling to the assigned CanvasScaler whenever the screen aspect
 * ratio changes, checked each frame in LateUpdate; the stored ratio starts at zero, so the first
 * frame also triggers it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application {
    public class AdjustCanvasScalerOnScreenResize : MonoBehaviour {
        public CanvasScaler canvasScaler;

        private float _previousAspectRatio;

        void LateUpdate() {
            float aspect = ScreenService.aspectRatio;
            if (_previousAspectRatio != aspect) {
                _previousAspectRatio = aspect;
                ScreenService.AdjustCanvasScaler(canvasScaler);
            }
        }
    }
}
