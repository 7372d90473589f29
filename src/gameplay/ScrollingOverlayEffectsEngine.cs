/*
 * Serves the scrolling overlay. It returns two configured sprites and converts world points to
 * screen points through the gameplay camera. It also releases a pooled helicopter-hinge effect at
 * a position, passes the objective target's local Y to the effect, and runs it as a coroutine on
 * this engine.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ScrollingOverlayEffectsEngine : BaseEngine, IScrollingOverlayEffectsEngine
    {
        public Camera gameplayCamera;
        public Transform objectiveTarget;
        public OverlayEffectsPool helicopterHingePool;
        public Sprite objectiveCollectibleSprite;
        public Sprite goldenHingeSprite;

        public Sprite GetObjectiveCollectibleSprite()
        {
            return objectiveCollectibleSprite;
        }

        public Sprite GetGoldenHingeSprite()
        {
            return goldenHingeSprite;
        }

        public Vector2 GetObjectiveTargetScreenPosition()
        {
            // WorldToScreenPoint gives pixel coordinates; converting to Vector2 drops the depth
            // component.
            return gameplayCamera.WorldToScreenPoint(objectiveTarget.position);
        }

        public Vector2 WorldToScreenPoint(Vector3 position)
        {
            return gameplayCamera.WorldToScreenPoint(position);
        }

        public Coroutine ReleaseHelicopter(Vector2 position)
        {
            HelicopterHingeEffectBehaviour schupsieEffect =
                (HelicopterHingeEffectBehaviour) helicopterHingePool.Spawn(transform);
            schupsieEffect.transform.position = position;
            return
                StartCoroutine(
                    schupsieEffect.ShowEffect(objectiveTarget.localPosition.y));
        }
    }
}
