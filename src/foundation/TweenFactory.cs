/*
 * Creates DOTween sequences by context. UI and update-independent sequences ignore Time.timeScale
 * through SetUpdate(true), while gameplay and city-map sequences follow it.
 */
using DG.Tweening;

namespace fenlevio.foundation
{
	public class TweenFactory
	{
		public static Sequence UISequence()
		{
			return DOTween.Sequence().SetUpdate(true);
		}

		public static Sequence GameplaySequence()
		{
			return DOTween.Sequence().SetUpdate(false);
		}

		public static Sequence UpdateIndependentGameplaySequence()
		{
			// The shared id lets all such sequences be targeted together through DOTween's
			// id-based calls.
			return DOTween.Sequence().SetUpdate(true).SetId("UpdateIndependentGameplay");
		}

		public static Sequence CityMapSequence()
		{
			return DOTween.Sequence().SetUpdate(false);
		}
	}
}
