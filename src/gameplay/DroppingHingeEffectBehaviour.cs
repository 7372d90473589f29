/*
 * Pooled effect that throws a hinge sprite away over 0.8 seconds. It drifts up to 3 units sideways
 * at random, falls 20 units with a back ease, spins 600 degrees and fades out from 0.5 seconds on.
 * When the sequence completes it returns itself to the pool.
 */
namespace fenlevio.gameplay {
	using System.Collections;
	using DG.Tweening;
	using UnityEngine;

	public class DroppingHingeEffectBehaviour : BaseOverlayEffectBehaviour {
		public SpriteRenderer spriteRenderer;

		private const float MAX_OFFSET_X = 3.0f;
		private const float OFFSET_Y = -20.0f;

		public IEnumerator ShowEffect() {
			float targetX = this.transform.position.x + UnityEngine.Random.Range(-MAX_OFFSET_X, MAX_OFFSET_X);
			float targetY = this.transform.position.y + OFFSET_Y;

			// Resets colour, rotation and scale first, because a reused instance still carries the
			// faded, rotated state from its last run.
			spriteRenderer.color = Color.white;
			this.transform.localRotation = Quaternion.identity;
			this.transform.localScale = Vector3.one * 0.6f;

			yield return DOTween.Sequence()
				.SetAutoKill()
				.SetRecyclable()
				.SetUpdate(isIndependentUpdate: true)

				.Insert(0.0f, transform.DOScale(1.0f, 0.3f))
				.Insert(0.0f, transform.DOMoveX(targetX, 0.8f))

				.Insert(0.0f, transform.DOMoveY(targetY, 0.8f).SetEase(Ease.InBack, overshoot: 1.5f))
				.Insert(0.0f, transform.DOLocalRotate(new Vector3(0, 0, 600.0f), 0.8f, RotateMode.FastBeyond360))

				.Insert(0.5f, spriteRenderer.DOFade(0.0f, 0.3f))
				.WaitForCompletion()
			;

			CleanUp();
		}
	}
}
