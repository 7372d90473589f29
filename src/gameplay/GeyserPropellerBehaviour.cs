/*
 * Drives one geyser propeller. TurnOn enables its looping blade animator, and TurnOff stops it and
 * shows a still blade. CreateDestroySequence builds the fall-apart tween that the geyser joins
 * into its own destroy animation.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GeyserPropellerBehaviour : MonoBehaviour
	{
		public LoopingSpriteAnimator bladesAnimator;
		public Sprite stoppedBlade;
		public SpriteRenderer middle;

		public void TurnOn()
		{
			bladesAnimator.enabled = true;
		}

		public void TurnOff()
		{
			bladesAnimator.enabled = false;
			// Stopping the animator's coroutines and resetting both renderers leaves one opaque
			// stopped blade and hides the second, whatever state the animation left them in.
			bladesAnimator.StopAllCoroutines();
			bladesAnimator.spriteRenderer1.color = Color.white;
			bladesAnimator.spriteRenderer2.color = Color.clear;
			bladesAnimator.spriteRenderer1.sprite = stoppedBlade;
			bladesAnimator.spriteRenderer2.sprite = stoppedBlade;
		}

		public Tween CreateDestroySequence()
		{
			const float animationTime = 1f;
			const Ease easing = Ease.Flash;

			// The blades and hub fade out and drop a random 3 to 9 units in parallel over one
			// second.
			return TweenFactory.GameplaySequence()
				.Join(bladesAnimator.spriteRenderer1.DOFade(0, animationTime).SetEase(easing))
				.Join(bladesAnimator.spriteRenderer1.transform.DOMoveY(-3 - 6 * Random.value, animationTime)
					.SetRelative().SetEase(easing))
				.Join(bladesAnimator.spriteRenderer2.DOFade(0, animationTime).SetEase(easing))
				.Join(bladesAnimator.spriteRenderer2.transform.DOMoveY(-3 - 6 * Random.value, animationTime)
					.SetRelative().SetEase(easing))
				.Join(middle.DOFade(0, animationTime).SetEase(easing))
				.Join(middle.transform.DOMoveY(-3 - 6 * Random.value, animationTime).SetRelative().SetEase(easing));
		}
	}
}
