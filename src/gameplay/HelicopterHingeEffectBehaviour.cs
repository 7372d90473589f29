using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A released helicopter hinge flies up out of the level to the objective target's height and
	/// returns to its pool.
	/// </summary>
	public class HelicopterHingeEffectBehaviour : BaseOverlayEffectBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public float flightDuration = 1f;

		public IEnumerator ShowEffect(float targetLocalY)
		{
			spriteRenderer.color = Color.white;

			yield return DOTween.Sequence()
				.Insert(0f, transform.DOLocalMoveY(targetLocalY, flightDuration).SetEase(Ease.InQuad))
				.Insert(flightDuration * 0.7f, spriteRenderer.DOFade(0f, flightDuration * 0.3f))
				.WaitForCompletion();

			CleanUp();
		}
	}
}
