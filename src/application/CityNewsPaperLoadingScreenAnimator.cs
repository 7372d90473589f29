/*
 * City loading screen that shows a localized newspaper header instead of a hint. On show, a
 * newspaper and its rays spin and scale in from zero; on hide, both slide 5500 units along local
 * x.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
	public class CityNewsPaperLoadingScreenAnimator : BaseCityLoadingScreenAnimator
	{
		public RectTransform newsPaperContainer;
		public RectTransform raysContainer;
		public RectTransform backgroundContainer;
		public TextMeshProUGUI newsPaperHeader;

		public override void SetTextContent(string localizedText, IHintTextPerformanceSwitch hintTextPerformanceSwitch)
		{
			// The hint is always passed as empty, so the hint label is hidden, while the loading
			// label still starts animating.
			base.SetTextContent(string.Empty, hintTextPerformanceSwitch);
			newsPaperHeader.text = L.Format(LocaKeys.GENERAL_newspaper_loading);
		}

		protected override void Initialize()
		{
			newsPaperContainer.localScale = Vector3.zero;
			raysContainer.localScale = Vector3.zero;
		}

		protected override RectTransform GetBackgroundArtParent()
		{
			return backgroundContainer;
		}

		protected override Sequence GetShowAnimation()
		{
			return base.GetShowAnimation().Insert(0.6f, DOTween.To(x =>
			{
				// x runs from 0 to 1 over 0.3 s. The rotation goes from 10° to 1810°, which is
				// five full turns ending at a 10° tilt, while both containers scale from 0 to 1.
				newsPaperContainer.localRotation = Quaternion.Euler(new Vector3(0, 0, 1800 * x + 10));
				newsPaperContainer.localScale = Vector3.one * x;
				raysContainer.localScale = Vector3.one * x;
			}, 0.0f, 1.0f, 0.3f));
		}

		protected override Sequence GetHideAnimation()
		{
			return base.GetHideAnimation()
				.Insert(0.1f, newsPaperContainer.DOLocalMoveX(5500.0f, 0.3f))
				.Insert(0.1f, raysContainer.DOLocalMoveX(5500.0f, 0.3f));
		}
	}
}
