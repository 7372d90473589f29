/*
 * Base for tutorial scenes: StartAnimation hides the frame guide, builds the subclass sequence as
 * an endless, paused loop, fades the canvas group in from transparent over 0.3 s and only then
 * plays the loop; StopAnimation kills the loop.
 */
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
	public abstract class TutorialSceneAnimator : MonoBehaviour
	{
		public CanvasGroup canvasGroup;
		public Image       frameGuide;
		
		private Sequence _animationSequence;
		private const float FADE_DURATION = 0.3f;

		public abstract Sequence CreateAnimationSequence();

		public void StartAnimation()
		{
			frameGuide.gameObject.SetActive(false);
			_animationSequence = CreateAnimationSequence()
			  .SetLoops(-1).Pause();
			TweenFactory.UISequence()
			            .Append(canvasGroup.DOFade(0f, FADE_DURATION).From())
			            .OnComplete(() => _animationSequence.Play());
		}

		public void StopAnimation()
		{
			_animationSequence.Kill();
		}
	}
}
