/*
 * Steps a SpriteCollection forward or backward on a SpriteRenderer, one frame per
 * timeBetweenFrames, and clamps at both ends. Setup places it at the first or last frame, and the
 * triggers change direction immediately or after a delay. Update advances frames and the delay
 * only while the renderer is visible.
 */
using UnityEngine;

namespace fenlevio
{
	public class TriggeredYoyoSpriteAnimator : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public SpriteCollection spriteCollection;
		public float timeBetweenFrames = 0.16f;

		float _frameTime;
		float _delay;

		bool _isPlayingForward = true;
		int _spriteIndex = -1;




		bool _isNextScheduledPlayingForward = true;

		public void Setup(bool isLastFrame)
		{
			int lastValidFrameIndex = spriteCollection.sprites.Count;

			_delay = 0.0f;
			_isPlayingForward = isLastFrame;
			_isNextScheduledPlayingForward = _isPlayingForward;
			// For the last frame it plays forward with a full frame of time, so it holds at the
			// end. Otherwise it starts at frame 0 playing backward and holds at the start.
			_spriteIndex = isLastFrame ? lastValidFrameIndex - 1 : 0;
			_frameTime = isLastFrame ? timeBetweenFrames : 0f;

			_spriteIndex = Mathf.Clamp(_spriteIndex, 0, lastValidFrameIndex - 1);
			spriteRenderer.sprite = spriteCollection.sprites[_spriteIndex];
		}

		/// <summary>
		/// A positive delay only schedules the direction, and the current direction continues until
		/// Update counts the delay down. A later trigger overwrites a pending one.
		/// </summary>
		public void TriggerForward(float delay)
		{
			if (delay > 0f)
			{
				_delay = delay;
				_isNextScheduledPlayingForward = true;
			}
			else
			{
				_isPlayingForward = true;
				_isNextScheduledPlayingForward = true;
				_delay = 0f;
			}
		}

		public void TriggerBackward(float delay)
		{
			if(delay > 0f) 
			{
				_delay = delay;
				_isNextScheduledPlayingForward = false;
			}
			else
			{
				_isPlayingForward = false;
				_isNextScheduledPlayingForward = false;
				_delay = 0f;
			}
		}

		protected void Update()
		{
			int lastValidFrameIndex = spriteCollection.sprites.Count;
			int lastDisplayedFrame = _spriteIndex;
			// While not visible, nothing advances, including the delay countdown.
			if(spriteRenderer.isVisible)
			{
				if (_delay > 0f)
				{
					_delay -= Time.deltaTime;

					if (_delay <= 0f)
					{
						_isPlayingForward = _isNextScheduledPlayingForward;
					}
				}


				if(_isPlayingForward)
				{
					// Each whole timeBetweenFrames in _frameTime advances one frame. With 0.16 and
					// _frameTime 0.35, the index rises by 2 and 0.03 remains.
					while (_frameTime > timeBetweenFrames)
					{
						++_spriteIndex;
						_frameTime -= timeBetweenFrames;
					}
				}
				else
				{
					// Backward play drains _frameTime. Once it drops below zero, each added
					// timeBetweenFrames steps back one frame.
					while (_frameTime < 0f)
					{
						--_spriteIndex;
						_frameTime += timeBetweenFrames;
					}
				}

				_spriteIndex = Mathf.Clamp(_spriteIndex, 0, lastValidFrameIndex - 1);
				if (lastDisplayedFrame != _spriteIndex)
				{
					spriteRenderer.sprite = spriteCollection.sprites[_spriteIndex];
				}

				// Forward play accumulates deltaTime. Otherwise _frameTime is reduced while
				// non-negative, which drives the backward stepping above.
				if (_isPlayingForward && _frameTime <= timeBetweenFrames)
				{
					_frameTime += Time.deltaTime;
				}
				else if(0f <= _frameTime)
				{
					_frameTime -= Time.deltaTime;
				}
			}
		}
	}
}
