/*
 * Pulses this object's scale between 1 and 1.2 in an endless one-second loop while it is enabled,
 * and kills the loop on disable.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CurrentTierUnderlayBehaviour : MonoBehaviour
	{
		Sequence scaleSequence;

		void OnEnable()
		{
			StartCoroutine(ScaleRoutine());
		}

		void OnDisable()
		{
			if (scaleSequence != null)
			{
				scaleSequence.Kill();
				scaleSequence = null;
				// Back to the pulse's rest scale, so the next enable's loop starts from it.
				transform.localScale = Vector3.one;
			}
		}

		IEnumerator ScaleRoutine()
		{
			// Each half lasts 0.5 s, going up to 1.2 and then back to 1. SetLoops(-1) repeats
			// forever, so the wait below never finishes on its own.
			scaleSequence = TweenFactory.UISequence()
				.Insert(0, transform.DOScale(1.2f, 0.5f).SetEase(Ease.InOutSine))
				.Insert(0.5f, transform.DOScale(1, 0.5f).SetEase(Ease.InOutSine))
				.SetLoops(-1).SetAutoKill(true);

			yield return scaleSequence.WaitForCompletion();
		}
	}
}
