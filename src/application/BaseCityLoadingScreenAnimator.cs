/*
 * Base for city loading screens that reveal their content through a cut-out overlay. On show, the
 * overlay's shader _Scale shrinks from 20 to 0.1 while the background fades in and the text panels
 * slide up; on hide this is reversed. Awake gives the overlay its own material copy and makes the
 * overlay and background transparent, then lets subclasses prepare their parts in Initialize.
 * Callers pass in the art through SetBackgroundArt and the hint through SetTextContent.
 * SetTextContent also stores the performance switch that the show and hide routines use to time
 * how long the screen stays up.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using Material = UnityEngine.Material;

namespace fenlevio.application
{
	public abstract class BaseCityLoadingScreenAnimator : BaseLoadingScreenAnimator
	{
		public Image cutOutOverlayImage;
		public Image backgroundImage;
		public CityArtLoadingScreenAnimatorTextPanel hintAndLoadingTextPanel;
		public RectTransform textPanelsContainer;
		/// <summary>
		/// Set by SetBackgroundArt. CityPictureLoadingScreenAnimator tweens it in its show
		/// sequence, so it needs to be set before showing.
		/// </summary>
		protected Image _loadedPictureImage;
		protected Material _cutOutMaterial;
		protected int ID_Scale;
		/// <summary>
		/// Null until SetTextContent runs; while it is null, the show and hide routines skip
		/// measuring.
		/// </summary>
		private IHintTextPerformanceSwitch _hintTextPerfomanceSwitch;

		protected abstract RectTransform GetBackgroundArtParent();
		protected abstract void Initialize();

		protected void Awake()
		{
			// A copy, so that tweening _Scale changes only this overlay and not the shared
			// material asset.
			_cutOutMaterial = Material.Instantiate(cutOutOverlayImage.material);
			cutOutOverlayImage.material = _cutOutMaterial;
			ID_Scale = Shader.PropertyToID("_Scale");

			// Alpha 0 makes both images start invisible; the show sequence fades them to 1.
			cutOutOverlayImage.color = new Color(cutOutOverlayImage.color.r, cutOutOverlayImage.color.g, cutOutOverlayImage.color.b, 0);
			backgroundImage.color = new Color(backgroundImage.color.r, backgroundImage.color.g, backgroundImage.color.b, 0);

			// Subclasses hide their own containers here so that their show sequences can scale or
			// move them in.
			Initialize();
		}
		public void SetBackgroundArt(Image image)
		{
			RectTransform container = GetBackgroundArtParent();
			_loadedPictureImage = image;
			// Moves the art into the subclass container, resets its scale, rotation and position,
			// and gives it the container's sizeDelta.
			_loadedPictureImage.transform.SetParent(container);
			_loadedPictureImage.rectTransform.localScale = Vector3.one;
			_loadedPictureImage.rectTransform.localRotation = Quaternion.identity;
			_loadedPictureImage.rectTransform.anchoredPosition = Vector3.zero;
			_loadedPictureImage.rectTransform.sizeDelta = container.sizeDelta;
		}

		public virtual void SetTextContent(string localizedText, IHintTextPerformanceSwitch hintTextPerformanceSwitch)
		{
			_hintTextPerfomanceSwitch = hintTextPerformanceSwitch;
			// Hints are blanked only when the feature flag is on and the switch reports too little
			// time to read them. Because of the short-circuit, the switch is read only when the
			// flag is set. An empty string makes SetHintText hide the hint label.
			bool showNoTextBackUpBecauseHintsAreDeactivated = (FeatureFlagsContainer.Instance.preventShortLoadingScreenHints && !_hintTextPerfomanceSwitch.HasEnoughTimeToReadLoadingScreenHints);
			if (showNoTextBackUpBecauseHintsAreDeactivated)
			{
				localizedText = string.Empty;
			}

			hintAndLoadingTextPanel.SetHintText(localizedText);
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

		private IEnumerator ShowAnimationRoutine()
		{
			yield return null;
			Sequence showSequence = GetShowAnimation();
			yield return showSequence.WaitForCompletion();
			// Measuring starts only after the show tween completes, so the reveal is not counted
			// as loading time.
			if(_hintTextPerfomanceSwitch != null)
			{
				_hintTextPerfomanceSwitch.StartMeasureLoadingTime();
			}
		}

		private IEnumerator HideAnimationRoutine()
		{
			// Measuring ends before the hide tween, so the hide time is excluded as well.
			if (_hintTextPerfomanceSwitch != null)
			{
				_hintTextPerfomanceSwitch.EndMeasureLoadingTimeAndStoreResult();
			}
			yield return null;
			Sequence hideSequence = GetHideAnimation();
			yield return hideSequence.WaitForCompletion();
		}
		protected virtual Sequence GetShowAnimation()
		{
			// _Scale is reset to 20 each time, so the cut-out always shrinks from 20 to 0.1 over
			// 0.5 s. Meanwhile the overlay fades in over 0.05 s, the background fades in from 0.5
			// to 0.8 s, and the text panels slide to y 0 from 0.6 to 0.8 s.
			_cutOutMaterial.SetFloat(ID_Scale, 20f);
			return TweenFactory.UISequence()
				.Insert(0, cutOutOverlayImage.DOFade(1, 0.05f).SetEase(Ease.Linear))
				.Insert(0, DOTween.To(() => _cutOutMaterial.GetFloat(ID_Scale), sc => _cutOutMaterial.SetFloat(ID_Scale, sc), 0.1f, 0.5f).SetEase(Ease.OutSine))
				.Insert(0.5f, backgroundImage.DOFade(1.0f, 0.3f).SetEase(Ease.Linear))
				.Insert(0.6f, textPanelsContainer.DOAnchorPosY(0f, 0.2f));
		}

		protected virtual Sequence GetHideAnimation()
		{
			// Timeline: from 0.1 s the background fades out and the panels slide to y −1024. The
			// cut-out grows back to 20 from 0.2 to 0.8 s, and the overlay fades out from 0.75 to
			// 0.8 s.
			return TweenFactory.UISequence()
				.Insert(0.1f, backgroundImage.DOFade(0, 0.2f).SetEase(Ease.Linear))
				.Insert(0.1f, textPanelsContainer.DOAnchorPosY(-1024f, 0.3f))
				.Insert(0.2f, DOTween.To(() => _cutOutMaterial.GetFloat(ID_Scale), sc => _cutOutMaterial.SetFloat(ID_Scale, sc), 20f, 0.6f).SetEase(Ease.InSine))
				.Insert(0.75f, cutOutOverlayImage.DOFade(0, 0.05f).SetEase(Ease.Linear));
		}
	}
}
