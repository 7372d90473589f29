/*
 * Fades the glow image from fully transparent up to the alpha set in the editor and back again,
 * endlessly, as a yoyo loop of glowDuration each way.
 */
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
	public class GlowEffect : MonoBehaviour
	{
		public RawImage glowImage;

		public float glowDuration = 2;

		protected void Start()
		{
			var currentColor = glowImage.color;
			var toAlpha = currentColor.a;
			glowImage.color = new Color(glowImage.color.r, glowImage.color.g, glowImage.color.b, 0);
			TweenFactory.UISequence().Append(glowImage.DOFade(toAlpha, glowDuration).SetEase(Ease.InOutSine)).SetLoops(-1, LoopType.Yoyo);
		}
	}
}
