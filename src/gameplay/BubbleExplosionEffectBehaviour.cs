/*
 * Runs a pooled bubble-burst effect as two coroutines. StartSetupAndDelay colours the appearance,
 * resets it to scale 1 and waits the given seconds. StartExplosionAnimation then grows it to 1.5
 * over 0.1 s and shrinks it to zero over another 0.1 s. Both return the Coroutine so a caller can
 * yield on them one after the other.
 */
using System.Collections;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace fenlevio.gameplay
{
	public class BubbleExplosionEffectBehaviour : MonoBehaviour
	{
		private const float INITIAL_SCALE = 1.0f;
		private const float INFLATED_SCALE = 1.5f;

		public BubbleAppearanceBehaviour bubbleAppearance;

		public Coroutine StartSetupAndDelay(BubbleColor color, float delay)
		{
			return StartCoroutine(_SetupAndDelayRoutine(color, delay));
		}

		private IEnumerator _SetupAndDelayRoutine(BubbleColor color, float delay)
		{
			bubbleAppearance.Setup(color);
			bubbleAppearance.transform.localScale = new Vector3(INITIAL_SCALE, INITIAL_SCALE, INITIAL_SCALE);

			float delayTimeSpent = 0f;

			// Adds up scaled frame time; a delay of zero or less ends at once without waiting a
			// frame.
			while (delayTimeSpent < delay)
			{
				delayTimeSpent += Time.deltaTime;
				yield return null;
			}
		}

		public Coroutine StartExplosionAnimation()
		{
			return StartCoroutine(_ExplosionAnimation());
		}

		private IEnumerator _ExplosionAnimation()
		{
			var timeSpentAnimating = 0.0f;
			while (timeSpentAnimating < 0.1f) {
				timeSpentAnimating += Time.deltaTime;

				// The last frame may run past 0.1 s, but Mathf.Lerp clamps t to 1. With deltaTime
				// 0.04, t goes 0.4, 0.8, then 1.2, which is clamped to 1, giving scale 1.5.
				float scaleLerpPercent = timeSpentAnimating / 0.1f;
				float scaledSize = Mathf.Lerp(INITIAL_SCALE, INFLATED_SCALE, scaleLerpPercent);
				bubbleAppearance.transform.localScale = new Vector3(scaledSize, scaledSize, scaledSize);
				yield return null;
			}

			timeSpentAnimating = 0.0f;
			while (timeSpentAnimating < 0.1f) {
				timeSpentAnimating += Time.deltaTime;

				float scaleLerpPercent = timeSpentAnimating / 0.1f;
				float scaledSize = Mathf.Lerp(INFLATED_SCALE, 0.0f, scaleLerpPercent);
				bubbleAppearance.transform.localScale = new Vector3(scaledSize, scaledSize, scaledSize);
				yield return null;
			}

			bubbleAppearance.transform.localScale = Vector3.zero;
		}
	}
}
