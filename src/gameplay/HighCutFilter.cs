/*
 * Smooths a stream of values by averaging each output over the last N inputs, where N is
 * smoothDelay. Filter adds value/N to every slot, emits slot 0, which by then holds the last N
 * inputs, and shifts left with a zeroed newest slot: with N = 2, inputs 4 and 4 give 2 and 4.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// High-frequency cut filter based on a simple moving average algorithm.
	/// </summary>
	public class HighCutFilter
	{
		private int _smoothDelay;
		private float[] _samples;

		public HighCutFilter(int smoothDelay)
		{
			_smoothDelay = smoothDelay;
			_samples = new float[_smoothDelay];
		}

		public float Filter(float value)
		{
			for (int i = 0; i < _samples.Length; i++)
			{
				_samples[i] += value / _samples.Length;
			}

			float filteredValue = _samples[0];

			ShiftArrayLeft(_samples);

			return filteredValue;
		}

		private void ShiftArrayLeft(float[] array)
		{
			for (int i = 0; i < array.Length - 1; i++)
			{
				array[i] = array[i + 1];
			}
			array[array.Length - 1] = 0;
		}

		public void Reset()
		{
			for (int i = 0; i < _samples.Length; i++)
			{
				_samples[i] = 0;
			}
		}
	}
}
