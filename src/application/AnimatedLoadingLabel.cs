/*
 * Shows a localized loading text whose three trailing dots appear one at a time. It does this by
 * changing how many characters the label may show, every 0.1 seconds of real time. StartAnimating
 * looks up the label if it is missing and starts the coroutine at most once. StopAnimating clears
 * the shared flag, and the loop ends on its next pass.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class AnimatedLoadingLabel : MonoBehaviour
	{
		public TextMeshProUGUI label;
		private bool _isLoadingIndicatorAnimating;
		public void StartAnimating(string locaKey)
		{
			if (label == null)
			{
				label = this.GetComponent<TextMeshProUGUI>();
				if (label == null)
				{
					SBDebug.LogError($"Unconfigured AnimatedLoadingLabel: {gameObject.name}");
				}
			}

			// The flag blocks a second coroutine. The routine sets it synchronously before its
			// first yield, so a repeated call in the same frame is also blocked.
			if (label != null && !_isLoadingIndicatorAnimating)
			{
				StartCoroutine(LoadingIndicatorRoutine(locaKey));
			}
		}

		private IEnumerator LoadingIndicatorRoutine(string locaKey)
		{
			_isLoadingIndicatorAnimating = true;

			string labelContent = L.Format(locaKey);
			string fullDotCount = labelContent + "...";
			int hiddenDotCount = 0;
			int maxHiddenDotCount = 3; // 3 dots

			label.text = fullDotCount;
			var wait = new ReusableWaitForSecondsRealtime(0.1f);
			while (_isLoadingIndicatorAnimating)
			{
				// With three dots, hidden goes 0 → 3, 2, 1, 0, 3 and so on. The label therefore
				// shows no dot, then one, two and three dots, and starts over.
				hiddenDotCount = (hiddenDotCount - 1);
				if (hiddenDotCount < 0)
				{
					hiddenDotCount = maxHiddenDotCount;
				}

				label.maxVisibleCharacters = fullDotCount.Length - hiddenDotCount;

				yield return wait;
			}

		}

		public void StopAnimating()
		{
			_isLoadingIndicatorAnimating = false;
		}
	}
}
