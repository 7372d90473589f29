/*
 * Loading screen with no show animation, in which the loading label starts animating in Awake.
 * Hiding stops the label, fades out both key art images, lifts and fades the logo, and slides the
 * label down.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class InitialLoadingScreenAnimatorBehaviour : BaseLoadingScreenAnimator
	{
		public Image keyArtLeft;
		public Image keyArtRight;
		public Image logo;
		public AnimatedLoadingLabel loadingLabel;

		private void Awake()
		{
			loadingLabel.StartAnimating(LocaKeys.LOADING_loading);
		}

		public override Coroutine PlayShowAnimation()
		{
			// A caller that yields this null resumes on the next frame.
			return null;
		}

		public override Coroutine PlayHideAnimation()
		{
			// Clearing the flag lets the dot loop end on its next pass while the label slides
			// away.
			loadingLabel.StopAnimating();
			return StartCoroutine(HideAnimationRoutine());
		}

		private IEnumerator HideAnimationRoutine()
		{
			yield return null;
			Sequence hideSequence = TweenFactory.UISequence()
				.Insert(0, keyArtLeft.DOFade(0, 0.3f))
				.Insert(0, keyArtRight.DOFade(0, 0.3f))
				.Insert(0, logo.transform.DOLocalMove(new Vector2(0, 250), 0.3f).SetRelative().SetEase(Ease.InBack))
				.Insert(0.2f, logo.DOFade(0, 0.1f))
				.Insert(0.05f, loadingLabel.transform.DOLocalMoveY(-500f, 0.3f).SetRelative().SetEase(Ease.InSine));
			yield return hideSequence.WaitForCompletion();
		}
	}
}
