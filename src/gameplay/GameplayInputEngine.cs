using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Turns the pointer (the first touch, or the mouse where there is no touch) into taps and
	/// drags in screen coordinates. A press becomes a drag once it moves further than the tap
	/// distance or is held longer than the tap time; a release before that is a tap. While any
	/// lock is held no input is reported, and a drag in progress is cancelled.
	/// </summary>
	public class GameplayInputEngine : BaseEngine, IGameplayInputEngine
	{
		public enum DragInputState
		{
			Started,
			InProgress,
			Ended,
			CANCEL
		}

		/// <summary>
		/// Longest press that still counts as a tap, in seconds of real time.
		/// </summary>
		public float maxTapDuration = 0.25f;

		/// <summary>
		/// Furthest a press may move and still count as a tap, as a fraction of the screen height.
		/// </summary>
		public float maxTapDistance = 0.02f;

		private readonly List<BlockGameplayInputToken> _lockTokens = new List<BlockGameplayInputToken>();

		private bool _isPressed;
		private bool _isDragging;
		private float _pressTime;
		private Vector2 _pressPosition;

		public Signal<Vector2, DragInputState> DragSignal { get; private set; }
		public Signal<Vector2> TapSignal { get; private set; }

		public GameplayInputEngine()
		{
			DragSignal = new Signal<Vector2, DragInputState>();
			TapSignal = new Signal<Vector2>();
		}

		public BlockGameplayInputToken LockInput()
		{
			var token = new BlockGameplayInputToken();
			_lockTokens.Add(token);
			return token;
		}

		public void UnlockInput(BlockGameplayInputToken token)
		{
			_lockTokens.Remove(token);
		}

		private bool IsLocked
		{
			get { return _lockTokens.Count > 0; }
		}

		private void Update()
		{
			bool isDown;
			Vector2 position;
			ReadPointer(out isDown, out position);

			if (IsLocked)
			{
				if (_isDragging)
				{
					DragSignal.Dispatch(position, DragInputState.CANCEL);
				}

				_isPressed = false;
				_isDragging = false;
				return;
			}

			if (isDown && !_isPressed)
			{
				_isPressed = true;
				_isDragging = false;
				_pressTime = Time.unscaledTime;
				_pressPosition = position;
			}
			else if (isDown && _isPressed)
			{
				if (!_isDragging && !IsStillTap(position))
				{
					_isDragging = true;
					DragSignal.Dispatch(_pressPosition, DragInputState.Started);
				}

				if (_isDragging)
				{
					DragSignal.Dispatch(position, DragInputState.InProgress);
				}
			}
			else if (!isDown && _isPressed)
			{
				_isPressed = false;
				if (_isDragging)
				{
					_isDragging = false;
					DragSignal.Dispatch(position, DragInputState.Ended);
				}
				else
				{
					TapSignal.Dispatch(position);
				}
			}
		}

		private bool IsStillTap(Vector2 position)
		{
			var distance = Vector2.Distance(position, _pressPosition);
			return distance <= maxTapDistance * Screen.height && Time.unscaledTime - _pressTime <= maxTapDuration;
		}

		/// <summary>
		/// The first touch wins over the mouse; a touch that ended or was cancelled counts as a
		/// release at its last position.
		/// </summary>
		private static void ReadPointer(out bool isDown, out Vector2 position)
		{
			if (Input.touchCount > 0)
			{
				var touch = Input.GetTouch(0);
				position = touch.position;
				isDown = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
				return;
			}

			position = Input.mousePosition;
			isDown = Input.GetMouseButton(0);
		}

		private void OnDisable()
		{
			_isPressed = false;
			_isDragging = false;
		}
	}
}
