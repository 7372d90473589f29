/*
 * Repeatedly highlights an icon while it plays. Each second of real time, it restarts a flash
 * particle system, scales the icon up to maxScale over 0.2 s and back to 1. StopHighlight only
 * clears the flag, so the loop ends after its current wait or pulse.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ResourceListElementHighlight : MonoBehaviour
	{
		public Transform icon;
		public ParticleSystem flashParticleSystem;

		bool _isPlaying;

		public float maxScale = 2f;

		public void PlayHighlightAnimation()
		{
			// A call while a highlight is already playing starts a second routine that runs
			// alongside the first.
			_isPlaying = true;
			StartCoroutine(HighlightRoutine());
		}

		public void StopHighlight()
		{
			_isPlaying = false;
		}

		IEnumerator HighlightRoutine()
		{
			var waitInstruction = new ReusableWaitForSecondsRealtime(1f);

			while(_isPlaying) {
				yield return waitInstruction;
				// Checked again after the wait so that a stop during the wait skips the pulse.
				if(_isPlaying) {
					flashParticleSystem.Stop();
					flashParticleSystem.Play();

					yield return TweenFactory.UISequence().Append(icon.DOScale(maxScale, 0.2f).SetEase(Ease.InOutSine)).WaitForCompletion();
					yield return TweenFactory.UISequence().Append(icon.DOScale(1f, 0.2f).SetEase(Ease.InOutSine)).WaitForCompletion();
				}
			}
		}
	}
}
