using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The Flick rejector stores a bunch of drag angle samples in a ring buffer. When retrieving the rejected angle, we check if the last X angles
	/// are almost identical and if they are, we return the angle that we recorded before the drag gesture failed
	/// (and the FlickRejector received enough identical drag samples).
	/// This will effectively remove the bubble "flicking" in the direction the player releases the bubble.
	/// </summary>
	public class FlickRejector
	{
		private float _samplingInterval;
		private DragSample[] _dragSamples;

		private const float SAMPLING_WINDOW_IN_SECONDS = 0.1f;
		private const int BUFFER_SIZE = 6;
		private const int IDLE_THRESHOLD_INDEX = 2;

		public FlickRejector()
		{
			// About 1/60 of a second, so at most one sample is kept per 60 Hz frame and the six
			// slots span roughly 0.1 seconds.
			_samplingInterval = 0.0166666675f;
			_dragSamples = new DragSample[BUFFER_SIZE];
		}

		public void Reset()
		{
			for (int i = 0; i < BUFFER_SIZE; i++)
			{
				_dragSamples[i] = default(DragSample);
			}
		}

		public void Record(float angle, float timeStamp)
		{
			// Slot 0 is always the newest sample; after Reset its timestamp is zero, so the first
			// call always records.
			float timeDifference = timeStamp - _dragSamples[0].timeStamp;
            
			if (timeDifference > _samplingInterval)
			{
				for (int i = BUFFER_SIZE-1; i >= 1; i--)
				{
					_dragSamples[i] = _dragSamples[i - 1];
				}

				_dragSamples[0] = new DragSample
				{
					angle = angle,
					timeStamp = timeStamp
				};
			}
		}

		public float GetNoFlickAngle()
		{
			bool idle = DidFlick();
			if (idle)
			{
				// Walks from the oldest slot toward the newest and returns the oldest sample that
				// was actually recorded, skipping empty slots with zero timestamps.
				for (int i = BUFFER_SIZE - 1; i >= 0; i--)
				{
					if (_dragSamples[i].timeStamp != 0f)
					{
						return _dragSamples[i].angle;
					}
				}

				return 0f;
			}

			return _dragSamples[0].angle;
		}

		private bool DidFlick()
		{
			// Slots 3 to 5 are compared against slot 2; if all stay within 0.01 of it, this
			// returns true and the older angle is used in place of the newest one.
			float referenceAngle = _dragSamples[IDLE_THRESHOLD_INDEX].angle;

			// Check if the angle that was recorded some time ago differs a lot compared to the current angle
			for (int i = IDLE_THRESHOLD_INDEX + 1; i < BUFFER_SIZE; i++)
			{
				if (Mathf.Abs(_dragSamples[i].angle - referenceAngle) > 0.01f)
				{
					return false;
				}
			}

			return true;
		}

		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_DebugPrintBuffer()
		{
			string arr = string.Empty;
			for (int i = 0; i < BUFFER_SIZE; i++)
			{
				arr += (_dragSamples[i].angle + " ");
			}

			Debug.Log("Drag samples: " + arr);
		}

		private struct DragSample
		{
			public float angle;
			public float timeStamp;
		}
	}
}
