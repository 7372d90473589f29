/*
 * Shakes the camera harder the more grid nodes exploded, from a strength of 0.16 at 3 nodes to
 * 1.28 at 10 or more; 6 nodes gives 0.08+0.08+(3/7)*1.12=0.64. Fewer than 3 nodes do nothing, and
 * a running shake is completed before a new one starts.
 */
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class CameraShakeEngine : BaseEngine, ICameraShakeEngine {
        public Transform cameraTransform;
        private Tween _cameraTween = null;

        public void ShakeWithGridNodesExploded(int gridNodesCount) {
            if (gridNodesCount >= 3) {
                int count = Mathf.Min(gridNodesCount, 10);
                float countModifier = (count - 3) / 7f;
                float baseShakeDuration = 0.08f + (countModifier * 1.12f);
                float duration = 0.08f + baseShakeDuration;

                if (_cameraTween != null)
                    _cameraTween.Kill(true);

                _cameraTween = TweenFactory.UpdateIndependentGameplaySequence().Append(cameraTransform.DOShakePosition(0.15f, duration, 40));
            }
        }

        public void ShakeForPigeonHouse() {
            ShakeWithGridNodesExploded(10);
        }
    }
}
