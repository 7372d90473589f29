/*
 * Fades a canvas group in one second after Show and fades it out on Hide. When the fade-out
 * completes, the object is deactivated.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayScrollSkipMessage : MonoBehaviour {

		public CanvasGroup canvasGroup;

		private Sequence _showSequence;

		public void Show()
		{
			canvasGroup.alpha = 0.0f;			
			_showSequence = TweenFactory.UISequence()
				.Insert(1.0f, canvasGroup.DOFade(1.0f, 0.3f))
				.SetRecyclable(true)
				.SetAutoKill(true);

		}

		public void Hide()
		{
			// Killing the pending fade-in stops a delayed fade-in from overriding the fade-out
			// when Hide is called early.
			_showSequence.Kill();
			TweenFactory.UISequence()
				.Append(canvasGroup.DOFade(0.0f, 0.3f))
				.OnComplete(()=> gameObject.SetActive(false))
				.SetRecyclable(true)
				.SetAutoKill(true);
		}
			
	}
}
