/*
 * City loading screen that puts the loaded art into its own container. On show, two picture
 * containers fly in with a rotation while the art's colour is tweened; on hide, the containers
 * slide out to the left and right.
 */
using DG.Tweening;
using UnityEngine;

namespace fenlevio.application
{
	public class CityPictureLoadingScreenAnimator : BaseCityLoadingScreenAnimator
	{
		public RectTransform backPictureContainer;
		public RectTransform frontPictureContainer;
		public RectTransform picturesContainer;
		public RectTransform loadedPictureContainer;

		protected override void Initialize()
		{
			// The pictures stay at zero scale, and so hidden, until the show sequence sets them
			// back to one.
			picturesContainer.localScale = Vector3.zero;
		}

		protected override RectTransform GetBackgroundArtParent()
		{
			return loadedPictureContainer;
		}

		protected override Sequence GetShowAnimation()
		{
			picturesContainer.localScale = Vector3.one;
			return base.GetShowAnimation()
				.Insert(0.45f, backPictureContainer.DOLocalMove(new Vector3(-800.0f, 3000.0f, 0), 0.2f).From(true))
				.Insert(0.50f, frontPictureContainer.DOLocalMove(new Vector3(800.0f, 3500.0f, 0), 0.2f).From(true))
				.Insert(0.55f, backPictureContainer.DORotate(new Vector3(0, 0, -20), 0.2f).From(true))
				.Insert(0.60f, frontPictureContainer.DORotate(new Vector3(0, 0, 20), 0.2f).From(true))
				.Insert(0.50f, _loadedPictureImage.DOColor(new Color(0, 0, 0, 1.0f), 0.3f).SetEase(Ease.Linear).From(true));
		}

		protected override Sequence GetHideAnimation()
		{
			// SetRelative moves each picture 5500 units sideways from wherever it is, left for the
			// back picture and right for the front one, with an ease-in.
			return base.GetHideAnimation()
				.Insert(0.0f, backPictureContainer.DOLocalMove(new Vector3(-5500.0f, 0, 0), 0.3f).SetRelative().SetEase(Ease.InQuad))
				.Insert(0.1f, frontPictureContainer.DOLocalMove(new Vector3(5500.0f, 0, 0), 0.3f).SetRelative().SetEase(Ease.InQuad));
		}
	}
}
