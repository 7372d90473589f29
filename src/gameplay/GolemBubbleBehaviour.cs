/*
 * Drives a golem bubble's sprite. A yoyo animator shows the open or closed state read from the
 * bound data, and two coroutines play the exit tweens. Culling only switches the animator on or
 * off. Returning to full simulation re-applies the current state, so any switch made while
 * disabled still shows.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GolemBubbleBehaviour : DataBehaviour<GolemBubbleData>, ICullableBehaviour
	{
		public TriggeredYoyoSpriteAnimator spriteAnimator;
		public SpriteRenderer spriteRenderer;
		
		public void SetupVisuals()
		{
			spriteAnimator.Setup(data.isOpen);
		}
		
		public void UpdateVisualsWithDelay(float delay)
		{
			// While the animator is disabled by culling, no transition is triggered here.
			if (spriteAnimator.enabled)
			{
				if (data.isOpen)
				{
					spriteAnimator.TriggerForward(delay);
				}
				else
				{
					spriteAnimator.TriggerBackward(delay);
				}
			}
		}

		public IEnumerator ExplosionRoutine()
		{
			yield return TweenFactory.GameplaySequence()
									 .Join(spriteRenderer.transform.DOScale(1.5f, 0.1f))
									 .Join(spriteRenderer.DOFade(0, 0.1f))
									 .WaitForCompletion();
		}

		public IEnumerator BurnRoutine()
		{
			// Burning lifts the sprite one unit while fading it to transparent black.
			yield return TweenFactory.GameplaySequence()
									 .Join(spriteRenderer.transform.DOScale(1.5f, 0.1f))
									 .Join(spriteRenderer.transform.DOLocalMoveY(1, 0.3f).SetRelative())
									 .Join(spriteRenderer.DOColor(new Color(0, 0, 0, 0), 0.3f))
									 .WaitForCompletion();
		}

		public void SetNotSimulated()
		{
			spriteAnimator.enabled = false;
		}

		public void SetStaticSimulated()
		{
			spriteAnimator.enabled = false;
		}

		public void SetFullSimulated()
		{
			spriteAnimator.enabled = true;
			spriteAnimator.Setup(data.isOpen);
		}
	}
}
