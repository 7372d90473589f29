/*
 * Fakes lighting on a rotating object by choosing two neighbouring sprites from a collection by
 * the transform's z rotation and fading the second over the first. LateUpdate recomputes only when
 * the angle moved more than 0.001 degrees, and UpdateLighting forces a recompute. The chosen
 * sprites and alpha are cached so unchanged values are not written to the renderers again.
 */
using System;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class FakeLightingBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer1;
		public SpriteRenderer spriteRenderer2;

		public SpriteCollection spriteCollection;

		private Transform _transform;
		private int _framesCount;
		private Sprite _currentSprite1;
		private Sprite _currentSprite2;
		/// <summary>
		/// MaxValue never matches a real angle or alpha, so the first update always applies.
		/// </summary>
		private float _lastRotationZ = float.MaxValue;
		private float _lastSprite2Alpha = float.MaxValue;

		protected void Awake()
		{
			_transform = transform;
		}

		protected void LateUpdate()
		{
			UpdateFrames(isForced: false);
		}

		private void UpdateFrames(bool isForced)
		{
			_framesCount = spriteCollection.sprites.Count;
			var zRotation = _transform.rotation.eulerAngles.z;

			if (isForced || Math.Abs(zRotation - _lastRotationZ) > 0.001f)
			{
				_lastRotationZ = zRotation;
				// Example with 8 frames at z = 100: fractionalFrame = 2.22, frame1 = 2, frame2 =
				// 3, and frame2 alpha = 1 - |3 - 2.22| = 0.22.
				var fractionalFrame = zRotation / 360.0f * _framesCount;
				var frame1 = Mathf.FloorToInt(fractionalFrame);
				var frame2 = frame1 + 1;
				var frame2Solidness = 1.0f - Mathf.Abs(frame2 - fractionalFrame);

				InterpolateBetweenFrames(frame1, frame2, frame2Solidness);
			}
		}

		public void UpdateLighting()
		{
			UpdateFrames(isForced: true);
		}

		private void InterpolateBetweenFrames(int frame1Index, int frame2Index, float frame2Alpha)
		{
			var sprite1 = spriteCollection.sprites[Wrap(frame1Index)];
			var sprite2 = spriteCollection.sprites[Wrap(frame2Index)];

			if (sprite1 != _currentSprite1)
			{
				spriteRenderer1.sprite = sprite1;
				_currentSprite1 = sprite1;
			}

			if (sprite2 != _currentSprite2)
			{
				spriteRenderer2.sprite = sprite2;
				_currentSprite2 = sprite2;
			}

			if (Math.Abs(frame2Alpha - _lastSprite2Alpha) > 0.001f)
			{
				_lastSprite2Alpha = frame2Alpha;
				spriteRenderer2.color = new Color(1.0f, 1.0f, 1.0f, frame2Alpha);
			}
		}

		/// <summary>
		/// Maps an index into the collection range, e.g. frame2 = 8 with 8 frames becomes 0, so the
		/// last frame blends into the first.
		/// </summary>
		private int Wrap(int index)
		{
			if (index < 0)
			{
				return index % _framesCount + _framesCount;
			}

			return index % _framesCount;
		}
	}
}
