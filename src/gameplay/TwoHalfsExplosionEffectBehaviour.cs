/*
 * Plays an explosion in which two sprite halves fly apart while a particle system bursts.
 * StartEffectAnimation returns the coroutine so that callers can wait on it. The routine first
 * resets both halves, so a reused instance always starts from the same pose. It then runs one
 * tween sequence in which both halves move, spin and fade together, and waits for the particles to
 * finish before it ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using static fenlevio.foundation.TweenFactory;

namespace fenlevio.gameplay
{
	public class TwoHalfsExplosionEffectBehaviour : MonoBehaviour
	{
		public ParticleSystem explosionParticleSystem;
		public SpriteRenderer topHalfRenderer;
		public SpriteRenderer bottomHalfRenderer;
		public Vector2 topHalfDirection;
		public Vector2 bottomHalfDirection;

		public Coroutine StartEffectAnimation()
		{
			return StartCoroutine(AnimationRoutine());
		}

		IEnumerator AnimationRoutine()
		{
			//set properties to default
			topHalfRenderer.transform.localPosition = Vector3.zero;
			topHalfRenderer.transform.rotation      = Quaternion.identity;
			topHalfRenderer.color                   = Color.white;
			bottomHalfRenderer.transform.localPosition = Vector3.zero;
			bottomHalfRenderer.transform.rotation      = Quaternion.identity;
			bottomHalfRenderer.color                   = Color.white;

			//animate
			var sequence = GameplaySequence();

			// Each half moves for 0.5 s to a random point along its direction vector, pushed 0.5
			// further out on each axis. For example, direction x 1 with a random value of 0.4
			// gives 0.9, and x -1 gives -0.9.
			sequence.Insert(
			                0,
			                topHalfRenderer.transform
			                .DOLocalMove(
			                             new Vector2(
			                                         OffsetValue(topHalfDirection.x * Random.value, 0.5f),
			                                         OffsetValue(topHalfDirection.y * Random.value, 0.5f)
			                                        ),
			                             0.5f
			                            )
			                .SetEase(Ease.OutSine)
			               );
			// The rotation ends at a random Z angle between -90 and 90 degrees.
			sequence.Insert(
			                0,
			                topHalfRenderer.transform
			                .DOLocalRotate(
			                               new Vector3(0, 0, -90 + Random.value * 180),
			                               0.5f
			                              )
			                .SetEase(Ease.OutSine)
			               );
			// The fade starts at 0.4 s and lasts 0.1 s, so it ends together with the 0.5 s move.
			sequence.Insert(0.4f, topHalfRenderer.DOFade(0.0f, 0.1f));

			sequence.Insert(
			                0,
			                bottomHalfRenderer.transform
			                .DOLocalMove(
			                             new Vector2(
			                                         OffsetValue(bottomHalfDirection.x * Random.value, 0.5f),
			                                         OffsetValue(bottomHalfDirection.y * Random.value, 0.5f)
			                                        ),
			                             0.5f
			                            )
			                .SetEase(Ease.OutSine)
			               );
			sequence.Insert(
			                0,
			                bottomHalfRenderer.transform
			                .DOLocalRotate(
			                               new Vector3(0, 0, -90 + Random.value * 180),
			                               0.5f
			                              )
			                .SetEase(Ease.OutSine)
			               );
			sequence.Insert(0.4f, bottomHalfRenderer.DOFade(0.0f, 0.1f));

			explosionParticleSystem.Play();
			yield return sequence.WaitForCompletion();
			// The routine ends only after both the sequence and the particle system are done.
			yield return new WaitForParticleSystem(explosionParticleSystem, true);
		}

		float OffsetValue(float value, float offset)
		{
			// Pushes the value away from zero by the offset. Zero counts as non-positive, so 0
			// becomes -0.5.
			return value > 0 ? value + offset : value - offset;
		}
	}
}
