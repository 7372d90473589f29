/*
 * Makes an eye blink by toggling a sprite overlay. OnEnable shows the open-eye state and starts an
 * endless coroutine that waits a randomized real-time interval and then plays a burst of quick
 * close-open blinks.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	public class BlinkingEyeBehaviour : MonoBehaviour
	{
		public SpriteRenderer eyeOverlay;
		public bool overlayIsClosedEye;

		[Header("Parameters")]
		public float timeBetweenBlinks = 5f;
		public int amountOfFastBlinks = 2;
		public float timeBetweenFastBlinks = 0.1f;
		public float closedEyeTime = 0.1f;
		[Range(0f, 1f)]
		public float randomTimeFactor = 0.5f;

		protected void OnEnable()
		{
            eyeOverlay.enabled = !overlayIsClosedEye;

			StartCoroutine(BlinkingRoutine());
		}

		private IEnumerator BlinkingRoutine()
		{
			// The wait objects are built once and reused; only the long wait's duration is reset
			// each cycle, so later changes to the fast-blink and closed-eye times take effect only
			// when the coroutine restarts.
			var longWaitInstruction = new ReusableWaitForSecondsRealtime(0f);
			var fastWaitInstruction = new ReusableWaitForSecondsRealtime(timeBetweenFastBlinks);
			var closedEyeWaitInstruction = new ReusableWaitForSecondsRealtime(closedEyeTime);

			while (true)
			{
				longWaitInstruction.SetDuration(GetLongWaitTime());
				yield return longWaitInstruction;

				for (int i = 0; i < amountOfFastBlinks; i++)
				{
					eyeOverlay.enabled = overlayIsClosedEye;
					yield return closedEyeWaitInstruction;
					eyeOverlay.enabled = !overlayIsClosedEye;
					yield return fastWaitInstruction;
				}
			}
		}

		private float GetLongWaitTime()
		{
			// With the defaults of 5 and 0.5 the spread is 2.5, so waits fall between 2.5 and 7.5
			// seconds.
			float randomFactor = randomTimeFactor * timeBetweenBlinks;
			return timeBetweenBlinks + Random.Range(-randomFactor, randomFactor);
		}
	}
}
