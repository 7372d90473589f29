/*
 * Counts how the player uses the cannon: drags, taps, cancelled aims, and aim samples grouped by
 * distance. Every distance passed to the start, continue and stop handlers is put into a short,
 * mid or long bucket, and the range getters turn those buckets into whole percentages of all
 * samples. The start handler stores its distance so the stop handler can tell whether a cancelled
 * aim began at short range.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class CannonInputStatistics : ICannonInputStatisticsReadonly
	{
		private int _numDrags;
		private int _numTaps;
		private int _numCancels;
    
		private int _numShortAimStart;
		private int _numShortAimStartCancel;

		/// <summary>
		/// Distance from the latest HandleStartAiming call, read again in HandleStopAiming to count
		/// short-start cancels.
		/// </summary>
		private float _currentAimStartDistance;

		private int _totalAimCount;
		private int _totalAimShortCount;
		private int _totalAimMidCount;
		private int _totalAimLongCount;

		/// <summary>
		/// Both limits are exclusive, so 2.5 counts as mid range and 9 as long range.
		/// </summary>
		private const float SHORT_AIM_DISTANCE = 2.5f;
		private const float MID_RANGE_AIM_DISTANCE = 9f;

		public int GetNumDrags()
		{
			return _numDrags;
		}

		public int GetNumTaps()
		{
			return _numTaps;
		}

		public int GetNumCancels()
		{
			return _numCancels;
		}

		public int GetNumShortAimStart()
		{
			return _numShortAimStart;
		}

		public int GetNumShortAimStartCancel()
		{
			return _numShortAimStartCancel;
		}

		public int GetTotalShortRangeAimPercent()
		{
			// Each percentage is rounded on its own, so three equal buckets give 33 each and sum
			// to 99.
			return Mathf.RoundToInt(_totalAimShortCount / (float) _totalAimCount * 100);
		}

		public int GetTotalMidRangeAimPercent()
		{
			return Mathf.RoundToInt(_totalAimMidCount / (float) _totalAimCount * 100);
		}

		public int GetTotalLongRangeAimPercent()
		{
			return Mathf.RoundToInt(_totalAimLongCount / (float) _totalAimCount * 100);
		}

		public void IncrementDrags()
		{
			_numDrags += 1;
		}

		public void IncrementTaps()
		{
			_numTaps += 1;
		}

		public void HandleStartAiming(float distance)
		{
			AddCurrentAimRange(distance);
        
			_currentAimStartDistance = distance;
			if (IsInShortAimDistance(_currentAimStartDistance))
			{
				_numShortAimStart += 1;
			}
		}
    
		public void HandleContinueAiming(float distance)
		{
			AddCurrentAimRange(distance);
		}
    
		public void HandleStopAiming(float distance, bool isShot)
		{	
			AddCurrentAimRange(distance);
        
			if (!isShot)
			{
				_numCancels++;
				if (IsInShortAimDistance(_currentAimStartDistance))
				{
					_numShortAimStartCancel += 1;
				}
			}
		}

		private void AddCurrentAimRange(float distance)
		{
			// The checks run in order, so a distance of 1 is short, 5 is mid and 12 is long.
			if (IsInShortAimDistance(distance))
			{
				_totalAimShortCount += 1;
			}
			else if (IsInMidRangeAimDistance(distance))
			{
				_totalAimMidCount += 1;
			}
			else
			{
				_totalAimLongCount += 1;
			}
			_totalAimCount += 1;
		}

		private static bool IsInShortAimDistance(float distance)
		{
			return distance < SHORT_AIM_DISTANCE;
		}

		private static bool IsInMidRangeAimDistance(float distance)
		{
			return distance < MID_RANGE_AIM_DISTANCE;
		}
	}
}
