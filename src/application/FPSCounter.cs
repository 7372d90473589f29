using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	/// <summary>
	/// Shows the frame rate, counted over each half second of real time.
	/// </summary>
	public class FPSCounter : MonoBehaviour
	{
		private const float UPDATE_INTERVAL = 0.5f;

		public Text label;

		private int _frames;
		private float _elapsed;

		public float CurrentFps { get; private set; }

		private void Update()
		{
			_frames++;
			_elapsed += Time.unscaledDeltaTime;
			if (_elapsed >= UPDATE_INTERVAL)
			{
				CurrentFps = _frames / _elapsed;
				_frames = 0;
				_elapsed = 0f;
				if (label != null)
				{
					label.text = Mathf.RoundToInt(CurrentFps) + " FPS";
				}
			}
		}
	}
}
