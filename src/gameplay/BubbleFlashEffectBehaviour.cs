/*
 * Plays a colour-tinted flash on a bubble appearance as a coroutine that finishes when its
 * punch-scale tween completes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class BubbleFlashEffectBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public BubbleAppearanceBehaviour bubbleAppearance;

		public Coroutine StartEffectAnimation(BubbleColor color)
		{
			return StartCoroutine(_AnimationRoutine(color));
		}

		private IEnumerator _AnimationRoutine(BubbleColor color)
		{
			bubbleAppearance.Setup(color);

			// Punches the scale by up to 1.2 per axis for 0.5 s, with 10 vibrations and elasticity
			// 1, then returns to the starting scale.
			yield return foundation.TweenFactory.UpdateIndependentGameplaySequence()
				.Append(bubbleAppearance.transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), .5f, 10, 1.0f))
				.WaitForCompletion();
		}
	}
}
