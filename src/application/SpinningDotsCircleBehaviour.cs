using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// A waiting indicator: turns its circle of dots steadily while shown, in real time.
	/// </summary>
	public class SpinningDotsCircleBehaviour : MonoBehaviour
	{
		public float degreesPerSecond = -180f;

		private void Update()
		{
			transform.Rotate(0f, 0f, degreesPerSecond * Time.unscaledDeltaTime);
		}
	}
}
