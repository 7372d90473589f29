/*
 * Animates a pooled objective icon for 0.6 seconds. It moves to local zero, spins one full turn,
 * and scales up to 1.5 and back. It then hides the image and waits for an impact particle burst.
 * PlayFlyAnimationToLocalZero returns the coroutine so the caller can yield on it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayObjectiveProgressViewFlyingIconBehaviour : MonoBehaviour
	{

		public Image image;
		public ParticleSystem impactParticleSystem;

		public void SetSprite(Sprite sprite)
		{
			image.sprite = sprite;
		}

		public Coroutine PlayFlyAnimationToLocalZero()
		{
			return StartCoroutine(AnimationRoutine());
		}

		private IEnumerator AnimationRoutine()
		{
			// Opacity is restored here because a reused pooled icon was left transparent by its
			// previous run.
			image.color = Color.white;

			yield return TweenFactory.GameplaySequence()
				.Insert(0.0f, transform.DOLocalMoveX(0.0f, 0.6f).SetEase(Ease.InQuad))
				.Insert(0.0f, transform.DOLocalMoveY(0.0f, 0.6f).SetEase(Ease.InQuad))
				.Insert(0.0f, transform.DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
				.Insert(0.0f, transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutQuad))
				.Insert(0.3f, transform.DOScale(1.0f, 0.3f).SetEase(Ease.InQuad))
				.WaitForCompletion();

			// The icon is hidden by colour, not by deactivation. This keeps the object active so
			// this coroutine and the particles can keep running.
			image.color = Color.clear;

			impactParticleSystem.Play(true);
			yield return new WaitForParticleSystem(impactParticleSystem, true);
		}
	}
}
