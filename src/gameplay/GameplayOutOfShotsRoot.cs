/*
 * Fades an out-of-shots message in and out over 0.3 seconds and keeps it inactive while hidden;
 * Show and Hide return their coroutines so callers can yield until the fade ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GameplayOutOfShotsRoot : SceneRoot
	{
		public CanvasGroup outOfShotsMessage;

		#region MVContext methods

		public override void OnPostConstruct()
		{
			outOfShotsMessage.gameObject.SetActive(false);
		}

		#endregion
		#region Public methods

		public Coroutine Show()
		{
			return StartCoroutine(ShowRoutine());
		}

		public Coroutine Hide()
		{
			return StartCoroutine(HideRoutine());
		}

		#endregion
		#region Private methods

		private IEnumerator ShowRoutine()
		{
			// Completing any running fade first stops a Show and Hide issued close together from
			// fighting over the alpha.
			outOfShotsMessage.DOKill(true);
			outOfShotsMessage.gameObject.SetActive(true);
			outOfShotsMessage.alpha = 0f;
			yield return TweenFactory.UISequence().Append(outOfShotsMessage.DOFade(1f, 0.3f)).WaitForCompletion();
		}

		private IEnumerator HideRoutine()
		{
			outOfShotsMessage.DOKill(true);
			yield return TweenFactory.UISequence().Append(outOfShotsMessage.DOFade(0f, 0.3f).OnComplete(() => outOfShotsMessage.gameObject.SetActive(false))).WaitForCompletion();
		}

		#endregion
	}
}
