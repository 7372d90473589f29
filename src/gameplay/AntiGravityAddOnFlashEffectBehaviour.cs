/*
 * Flashes a bubble-coloured sprite by showing the first sprite of that colour's collection and
 * punch-scaling it by 1.2 over 0.5 s. The returned coroutine ends when the tween completes, so
 * callers can yield on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class AntiGravityAddOnFlashEffectBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		
		public fenlevio.gameplay.config.BubbleColorSpriteCollectionMap bubbleAppearance;

		public Coroutine StartEffectAnimation(BubbleColor color)
		{
			return StartCoroutine(AnimationRoutine(color));
		}

		private IEnumerator AnimationRoutine(BubbleColor color)
		{
			spriteRenderer.sprite = bubbleAppearance.GetCollection(color).sprites[0];

			yield return TweenFactory.UpdateIndependentGameplaySequence().Append(spriteRenderer.transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f)).WaitForCompletion();
		}
	}
}
