using System;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.application
{
	/// <summary>
	/// Moves the wheel pointer through Idle, TiltLeft and TiltRight as the wheel turns. The tilt
	/// grows between a start and a max threshold inside each slice, then snaps back with a tick.
	/// </summary>
	public class WheelSnapperHelper
	{
		private const float SNAP_TWEEEN_DURATION = 0.1f;

		// start and end of the tilt
		private readonly float _leftTiltStart;
		private readonly float _leftTiltMax;
		private readonly float _rightTiltStart;
		private readonly float _rightTiltMax;

		private readonly float _maxTiltAngle;
		private readonly float _sliceSize;

		// helper to enable/disable whether to play SFX when a snap happens
		private bool _isAudioEnabled = true;

		// Helper state while handling the wipe: states, the segment offset angle, and current tilt factor
		private State _state;
		private float _segmentOffsetAngle;
		private float _wheelAngle;
		private float _tilt;

		// Snapper object transform, and audio engine
		private readonly Transform _snapperTransform;
		private readonly AudioEngine _audioEngine;

		public WheelSnapperHelper(Transform snapperTransform, int numSlices, float snapperThickness, float snapperLength, float maxTiltAngle)
		{
			_snapperTransform = snapperTransform;

			// Initialize snapper states
			_state = State.Idle;
			_segmentOffsetAngle = 0;
			_wheelAngle = 0;
			_tilt = 0;

			// Store variables that are wheel-owned
			_maxTiltAngle = maxTiltAngle;
			// With 8 slices each slice is 45 degrees. Zero slices gives infinity here rather than
			// throwing, because this is float division.
			_sliceSize = 360.0f / numSlices;

			// Calculate tilt thresholds for both directions.
			_leftTiltStart = -_sliceSize / 2 + snapperThickness;
			// Example: slice 45, thickness 5, length 10 gives a left start of -17.5 and a left max
			// of -27.5, and a right start of 17.5 and a right max of 27.5.
			_leftTiltMax = _leftTiltStart - snapperLength;
			_rightTiltStart = _sliceSize / 2 - snapperThickness;
			_rightTiltMax = _rightTiltStart + snapperLength;

			// Get global audioengine
			_audioEngine = AudioEngine.Instance;
		}

		/// <summary>
		/// Applies a new offset to the current segment with the new wheel angle.
		/// </summary>
		public void ApplyOffset(float offset, float angle)
		{
			// Update local variables accordingly
			_segmentOffsetAngle += offset;
			// The offset accumulates between resets, while the wheel angle is absolute and is only
			// used to re-anchor the offset on release.
			_wheelAngle = angle;

			// Depending on the snapper state, check if tilt must change
			switch (_state)
			{
				case State.Idle:
					UpdateIdle();
					break;
				case State.TiltLeft:
					UpdateTiltLeft();
					break;
				case State.TiltRight:
					UpdateTiltRight();
					break;
			}
		}

		/// <summary>
		/// Enables or disables audio for when the Wheel snaps.
		/// </summary>
		public void SetAudioEnabled(bool isAudioEnabled)
		{
			_isAudioEnabled = isAudioEnabled;
		}

		public float GetTilt()
		{
			return _tilt;
		}

		/// <summary>
		/// Current snapper state is idle. We are in between slices.
		/// </summary>
		private void UpdateIdle()
		{
			// Cannot tilt from idle state directly. This just handles the transitions
			if (_segmentOffsetAngle > _rightTiltStart)
			{
				EnterTiltRight();
			}
			else if (_segmentOffsetAngle < _leftTiltStart)
			{
				EnterTiltLeft();
			}
		}

		/// <summary>
		/// Current snapper state is tilting right (positive tilt). We must handle releasing and keep tilting.
		/// </summary>
		private void UpdateTiltRight()
		{
			// We need to release back to equilibrium if we moved too close to the next snap point, or we unsnapped to the left
			if (_segmentOffsetAngle > _rightTiltMax)
			{
				// Snap!
				ResetTiltToIdle(false);
			}
			else if (_segmentOffsetAngle < _rightTiltStart)
			{
				// Just set the tilt to 0 and keep processing idle states
				ResetTiltToIdle(true);
			}
			else
			{
				// We are in between states: the tilt is set by how much we have deviated from tiltstart in comparison to the margin between
				// tilt start and maxtilt.
				var offsetDeviation = Mathf.Clamp01(Mathf.Max(0, _segmentOffsetAngle - _rightTiltStart) / (_rightTiltMax - _rightTiltStart));

				// Example with start 17.5 and max 27.5: an offset of 22.5 gives (22.5 - 17.5) / 10
				// = 0.5, which is half the max tilt.
				SetTilt(offsetDeviation);
			}
		}

		/// <summary>
		/// Current snapper state is tilting left (negative tilt). We must handle releasing and keep tilting.
		/// </summary>
		private void UpdateTiltLeft()
		{
			// We need to release to equilibrium if we moved too close to the next snap point, or we unsnapped to the right
			if (_segmentOffsetAngle < _leftTiltMax)
			{
				// Snap
				ResetTiltToIdle(false);
			}
			else if (_segmentOffsetAngle > _leftTiltStart)
			{
				// Just set the tilt to 0 and keep processing idle states
				ResetTiltToIdle(true);
			}
			else
			{
				// We are in between states: the tilt is set by how much we have deviated from tiltstart in comparison to the margin between
				// tilt start and maxtilt.
				var offsetDeviation = -Mathf.Clamp01(Mathf.Min(0, _segmentOffsetAngle - _leftTiltStart) / (_leftTiltMax - _leftTiltStart));

				// Both numerator and denominator are negative, so -22.5 gives 0.5, and the result
				// is negated to -0.5 so the pointer leans the other way.
				SetTilt(offsetDeviation);
			}
		}

		/// <summary>
		/// Transitions from Idle to TiltRight.
		/// </summary>
		private void EnterTiltRight()
		{
			// Note: perfectly valid to go from Idle to TiltLeft directly. For safety purposes, we may want to pass through here
			// so we always release correctly.
			_state = State.TiltRight;
			// Updates at once so the tilt matches the offset that caused the transition within the
			// same call.
			UpdateTiltRight();
		}

		/// <summary>
		/// Transitions from Idle to TiltLeft.
		/// </summary>
		private void EnterTiltLeft()
		{
			// Note: perfectly valid to go from Idle to TiltRight directly. For safety purposes, we may want to pass through here
			// so we always release correctly.
			_state = State.TiltLeft;

			// Handle first tilt
			UpdateTiltLeft();
		}

		/// <summary>
		/// Resets snapper tilt back to idle state, snapping to the nearest possible anchor
		/// point and setting the segment offset angle correctly.
		/// </summary>
		private void ResetTiltToIdle(bool isSoft)
		{
			// Handle Tilt level and tween accordingly
			SetTilt(0, !isSoft);

			// Find the nearest offset angle to the clamped one
			if (_wheelAngle > 0)
			{
				// Maps the angle into the range from minus half a slice to plus half a slice.
				// Example with slice 45 and angle 100: 122.5 % 45 = 32.5, minus 22.5 gives 10.
				_segmentOffsetAngle = (_wheelAngle + _sliceSize / 2) % _sliceSize - _sliceSize / 2;
			}
			else if (_wheelAngle < 0)
			{
				// C# % keeps the dividend's sign, so negative angles need their own branch.
				// Example: -122.5 % 45 = -32.5, plus 22.5 gives -10.
				_segmentOffsetAngle = (_wheelAngle - _sliceSize / 2) % _sliceSize + _sliceSize / 2;
			}
			else
			{
				_segmentOffsetAngle = 0;
			}

			// Play SFX accordingly
			if (!isSoft)
			{
				// Only hard snaps past the max tick; a soft release back behind the start is
				// silent.
				PlayTickSound();
			}

			// Transition back to idle
			_state = State.Idle;
			// The re-anchored offset may already be beyond a start threshold, so the check runs
			// again to enter the next tilt immediately.
			UpdateIdle();
		}

		/// <summary>
		/// Sets the current tilt of the snapper object to a percentage of the maximum tilt.
		/// </summary>
		private void SetTilt(float tilt, bool useTween = false)
		{
			// Rotate transform
			if (useTween)
			{
				// A snap eases back over 0.1 s, while _tilt is stored at once, so GetTilt reads 0
				// before the pointer has finished moving.
				TweenFactory.UISequence().Append(_snapperTransform.DORotate(new Vector3(0, 0, -_maxTiltAngle * tilt), SNAP_TWEEEN_DURATION)).SetRecyclable();
			}
			else
			{
				// Kills any running snap tween first so it cannot override the direct rotation on
				// a later frame.
				_snapperTransform.DOKill();
				_snapperTransform.rotation = Quaternion.Euler(0, 0, -_maxTiltAngle * tilt);
			}

			// Save tilt
			_tilt = tilt;
		}

		/// <summary>
		/// Plays the snap sound SFX
		/// </summary>
		private void PlayTickSound()
		{
			if (_isAudioEnabled)
			{
				var sfx = Sounds.AdWheel.TICK;
				// The int overload of Random.Range excludes the max, so this picks variant 0, 1 or
				// 2.
				var sound = Random.Range(0, 3);

				_audioEngine.PlaySFX(sfx, false, sound);
			}
		}

		private enum State
		{
			Idle,
			TiltLeft,
			TiltRight
		}
	}
}
