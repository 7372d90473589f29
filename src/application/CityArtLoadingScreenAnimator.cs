/*
 * Drives a loading screen's show and hide animations with DOTween sequences. The screen is
 * revealed by shrinking a cut-out overlay through its shader's "_Scale" property, and hidden by
 * running the same steps in reverse. Awake must run first, because it copies the overlay material
 * and caches the property ID that both sequences tween. SetBackgroundArt must also be called
 * before either animation, since both move and fade the image it stores. Each Play method returns
 * the started Coroutine so callers can yield until the sequence completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace fenlevio.application
{
	public class CityArtLoadingScreenAnimator : BaseLoadingScreenAnimator
	{
		public Transform backgroundContainer;
		public Image cutOutOverlayImage;
		public RectTransform textPanelsContainer;
		public CityArtLoadingScreenAnimatorTextPanel hintAndLoadingTextPanel;
		
		private Image _backgroundImage;
		private Material _cutOutMaterial;
		private int ID_Scale;
		
		void Awake()
		{
			//make sure that we have an instance of a material, since we want to individually fade in/fade out, but share the object material between screens.
			_cutOutMaterial = Instantiate(cutOutOverlayImage.material) as Material;
			cutOutOverlayImage.material = _cutOutMaterial;
			// Caches the integer ID once so the tween getters and setters don't look up the
			// property by name every frame.
			ID_Scale = Shader.PropertyToID("_Scale");
			
			//lets start the animation out of the way, when not visible
			cutOutOverlayImage.color = new Color(cutOutOverlayImage.color.r, cutOutOverlayImage.color.g, cutOutOverlayImage.color.b, 0);
		}
			
		public void SetBackgroundArt(Image image)
		{
			_backgroundImage = image;
			
			//parent
			_backgroundImage.transform.SetParent(backgroundContainer);
		}
		
		public void SetHintAndStartLoadingLabelAnimation(string localizedHintText)
		{
			hintAndLoadingTextPanel.SetHintText(localizedHintText);
			hintAndLoadingTextPanel.loadingLabel.StartAnimating(LocaKeys.LOADING_loading);
		}

		public override Coroutine PlayShowAnimation()
		{
			return StartCoroutine(ShowAnimationRoutine());
		}

		public override Coroutine PlayHideAnimation()
		{
			return StartCoroutine(HideAnimationRoutine());
		}
		
		IEnumerator ShowAnimationRoutine()
		{
			// Starts from 20, the value the hide sequence ends on, so the show sequence begins
			// from the hidden state.
			_cutOutMaterial.SetFloat(ID_Scale, 20);
			// Timeline: the overlay fades in over 0.05s while the scale eases from 20 to 0.1 over
			// 0.5s. The background fades in at 0.45s and slides to y 0 from 0.5s, and the text
			// panels follow at 0.6s, so the whole sequence lasts 0.9s. SetUpdate(true) runs it on
			// unscaled time, so it is unaffected by Time.timeScale.
			var sequence = DOTween.Sequence()
				.SetUpdate(true)
				.Insert(0, cutOutOverlayImage.DOFade(1, 0.05f).SetEase(Ease.Linear))
				.Insert(0, DOTween.To(()=>_cutOutMaterial.GetFloat(ID_Scale), (sc) => _cutOutMaterial.SetFloat(ID_Scale, sc), 0.1f, 0.5f).SetEase(Ease.OutSine))
				.Insert(0.45f, _backgroundImage.DOFade(1, 0.05f).SetEase(Ease.Linear))
				.Insert(0.5f, _backgroundImage.rectTransform.DOAnchorPosY(0, 0.3f, false))
				.Insert(0.6f, textPanelsContainer.DOAnchorPosY(0, 0.3f, false))
				;
			yield return sequence.WaitForCompletion();
		}

		IEnumerator HideAnimationRoutine()
		{
			yield return null;
			// Reverse timeline: the background slides up to 1024 and the text panels slide down to
			// -1024. The scale grows back to 20 between 0.2s and 0.8s, and the overlay fades out
			// from 0.75s to 0.8s.
			var sequence = DOTween.Sequence()
				.SetUpdate(true)
				.Insert(0.1f, textPanelsContainer.DOAnchorPosY(-1024, 0.3f, false))
				.Insert(0, _backgroundImage.rectTransform.DOAnchorPosY(1024, 0.3f, false))
				.Insert(0.2f, _backgroundImage.DOFade(0, 0.05f).SetEase(Ease.Linear))
				.Insert(0.2f, DOTween.To(()=>_cutOutMaterial.GetFloat(ID_Scale), (sc) => _cutOutMaterial.SetFloat(ID_Scale, sc), 20f, 0.6f).SetEase(Ease.InSine))
				.Insert(0.75f, cutOutOverlayImage.DOFade(0, 0.05f).SetEase(Ease.Linear))
				;
			yield return sequence.WaitForCompletion();
		}
	}
}
