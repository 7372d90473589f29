/*
 * Splits a sprite into two halves that fly apart, spin and fade while a particle burst plays.
 * Cleanup runs once both the tween sequence and the particles are done. Each run first resets both
 * halves to the centre with no rotation and opaque white, so a reused instance does not start from
 * the state its last run left.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class TwoHalfsExplosionOverlayEffectBehaviour : BaseOverlayEffectBehaviour
    {
        public ParticleSystem explosionParticleSystem;
        public SpriteRenderer topHalfRenderer;
        public SpriteRenderer bottomHalfRenderer;
        public Vector2 topHalfDirection;
        public Vector2 bottomHalfDirection;

        public IEnumerator ShowEffect()
        {
            topHalfRenderer.transform.localPosition = Vector3.zero;
            topHalfRenderer.transform.rotation = Quaternion.identity;
            topHalfRenderer.color = Color.white;

            bottomHalfRenderer.transform.localPosition = Vector3.zero;
            bottomHalfRenderer.transform.rotation = Quaternion.identity;
            bottomHalfRenderer.color = Color.white;

            Sequence shelledBubbleExplosion = DOTween.Sequence();
            // Each half moves for 0.5 s toward its direction, with each axis scaled by its own
            // random 0–1 factor and pushed 0.5 further from zero. For example, direction x 1 with
            // Random.value 0.3 gives 0.8, and direction x -1 gives -0.8. A zero component still
            // moves the half 0.5 the negative way.
            shelledBubbleExplosion.Insert(0f, topHalfRenderer.transform
                .DOLocalMove(new Vector2(
                    OffsetValue(topHalfDirection.x * Random.value, .5f),
                    OffsetValue(topHalfDirection.y * Random.value, .5f)),
                    .5f)
                .SetEase(Ease.OutSine));
            // A random spin between -90 and 90 degrees around Z.
            shelledBubbleExplosion.Insert(0f, topHalfRenderer.transform
                .DOLocalRotate(new Vector3(0, 0, -90f + Random.value * 180),
                    .5f)
                .SetEase(Ease.OutSine));
            // The fade starts at 0.4 s and lasts 0.1 s, so it ends together with the 0.5 s moves.
            shelledBubbleExplosion.Insert(.4f, topHalfRenderer.DOFade(0, .1f));
            shelledBubbleExplosion.Insert(0f, bottomHalfRenderer.transform
                .DOLocalMove(new Vector2(
                    OffsetValue(bottomHalfDirection.x * Random.value, .5f),
                    OffsetValue(bottomHalfDirection.y * Random.value, .5f)),
                    .5f)
                .SetEase(Ease.OutSine));
            shelledBubbleExplosion.Insert(0f, bottomHalfRenderer.transform
                .DOLocalRotate(new Vector3(0, 0, -90f + Random.value * 180f),
                    .5f)
                .SetEase(Ease.OutSine));
            shelledBubbleExplosion.Insert(.4f, bottomHalfRenderer.DOFade(0, .1f));

            explosionParticleSystem.Play(true);

            // The particles are waited on after the tweens, so the effect lasts as long as the
            // longer of the two.
            yield return shelledBubbleExplosion.WaitForCompletion();

            yield return new WaitForParticleSystem(explosionParticleSystem, true);

            CleanUp();
        }

        private float OffsetValue(float value, float offset)
        {
            // Pushes a value away from zero by offset; zero counts as non-positive and goes
            // negative.
            return value > 0 ? value + offset : value - offset;
        }
    }
}
