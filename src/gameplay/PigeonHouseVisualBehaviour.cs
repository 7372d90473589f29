/*
 * Animates a pigeon house built from separate sprite parts: a short shake on demand, and a
 * destruction that flings, spins and fades each part while an explosion plays. Shake and
 * destruction are DOTween sequences held in two fields. PlayShake completes any running shake and
 * starts no new one once destruction exists, and DestructionRoutine also completes any shake
 * first. PlayDestruction hands back the coroutine so callers can yield until the tween and the
 * particles finish. Five rope sprites start hidden in Awake and are looked up by position through
 * GetRope, which the visibility, fade and reparent methods share.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class PigeonHouseVisualBehaviour : MonoBehaviour
	{
		public SpriteRenderer bottomPart;
		public SpriteRenderer leftPart;
		public SpriteRenderer middlePart;
		public SpriteRenderer rightPart;
		public SpriteRenderer roofLeftPart;
		public SpriteRenderer roofRightPart;
		public SpriteRenderer nailLeftPart;
		public SpriteRenderer nailRightPart;
		public SpriteRenderer backLeftPart;
		public SpriteRenderer backRightPart;
		[Space]
		public SpriteRenderer topLeftRope;
		public SpriteRenderer topRightRope;
		public SpriteRenderer bottomLeftRope;
		public SpriteRenderer bottomRightRope;
		public SpriteRenderer bottomRope;
		[Space]
		public ParticleSystem explosionParticleSystem;

		/// <summary>
		/// Running shake, if any; replaced on each PlayShake call that gets past the destruction
		/// check.
		/// </summary>
		private Sequence _shakeSequence;
		/// <summary>
		/// Set when destruction starts and never reset to null here, so once destruction begins
		/// every later PlayShake is blocked.
		/// </summary>
		private Sequence _destroySequence;

		public void PlayShake()
		{
			// Kill(true) completes the old shake, so parts land on its end values instead of a new
			// shake starting from a mid-shake offset; this runs even when the next check returns.
			if (_shakeSequence != null)
				_shakeSequence.Kill(true);

			if (_destroySequence != null)
				return;

			_shakeSequence = CreateShakeSequence();
		}

		/// <summary>
		/// Returns the coroutine so a caller can yield on it until both the destruction tween and
		/// the explosion wait are over.
		/// </summary>
		public Coroutine PlayDestruction()
		{
			return StartCoroutine(DestructionRoutine());
		}

		public void SetRopeVisible(PigeonHouseBubblePosition position, bool isVisible)
		{
			// Positions without their own case fall back to the top-left rope via GetRope's
			// default branch.
			var rope = GetRope(position);
			rope.enabled = isVisible;
		}

		/// <summary>
		/// Fades only alpha over 0.1 s and leaves the renderer enabled; the sequence is not stored,
		/// so nothing in this class can kill it.
		/// </summary>
		public void PlayFadeOutRope(PigeonHouseBubblePosition position)
		{
			var rope = GetRope(position);
			TweenFactory.GameplaySequence()
				.Append(rope.DOFade(0, 0.1f));
		}

		public void ParentRopeTo(PigeonHouseBubblePosition position, Transform parent)
		{
			var rope = GetRope(position);
			// Setting transform.parent keeps the rope's world position, so it stays put on screen
			// and then moves with the new parent.
			rope.transform.parent = parent;
		}

		private IEnumerator DestructionRoutine()
		{
			// Completes any shake so the relative destruction moves start from the parts' rest
			// pose.
			if (_shakeSequence != null)
				_shakeSequence.Kill(true);

			explosionParticleSystem.Play();
			_destroySequence = CreateDestructionSequence();
			AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_HOUSE_EXPLOSION);
			// Waits for the 0.5 s tween first and then yields on the explosion particles, so the
			// routine ends only after both.
			yield return _destroySequence.WaitForCompletion();
			yield return new WaitForParticleSystem(explosionParticleSystem);
		}

		private void Awake()
		{
			// Ropes start hidden; SetRopeVisible enables them one position at a time.
			topLeftRope.enabled = false;
			topRightRope.enabled = false;
			bottomLeftRope.enabled = false;
			bottomRightRope.enabled = false;
			bottomRope.enabled = false;
		}

		private SpriteRenderer GetRope(PigeonHouseBubblePosition position)
		{
			// TopLeft shares the default branch, so any unlisted value maps to the top-left rope.
			switch (position)
			{
				case PigeonHouseBubblePosition.TopRight:
					return topRightRope;
				case PigeonHouseBubblePosition.BottomLeft:
					return bottomLeftRope;
				case PigeonHouseBubblePosition.BottomRight:
					return bottomRightRope;
				case PigeonHouseBubblePosition.Bottom:
					return bottomRope;
				case PigeonHouseBubblePosition.TopLeft:
				default:
					return topLeftRope;
			}
		}

		/// <summary>
		/// Every tween is inserted at time 0, so all parts shake together; right part, right roof
		/// and nails take 0.5 s, the rest 0.6 s, so the sequence lasts 0.6 s. Position shakes use
		/// strength 0.1 or 0.2, vibrato 10, randomness 90, no snapping and fade-out on; the nails
		/// only rotate.
		/// </summary>
		private Sequence CreateShakeSequence()
		{
			return TweenFactory.GameplaySequence()
				.SetAutoKill(true)
				.Insert(0, bottomPart.transform.DOShakePosition(0.6f, 0.2f, 10, 90f, false, true))
				.Insert(0, bottomPart.transform.DOShakeRotation(0.6f, 15f))
				.Insert(0, leftPart.transform.DOShakePosition(0.6f, 0.1f, 10, 90f, false, true))
				.Insert(0, leftPart.transform.DOShakeRotation(0.6f, 10f))
				.Insert(0, middlePart.transform.DOShakePosition(0.6f, 0.2f, 10, 90f, false, true))
				.Insert(0, middlePart.transform.DOShakeRotation(0.6f, 16f))
				.Insert(0, rightPart.transform.DOShakePosition(0.5f, 0.2f, 10, 90f, false, true))
				.Insert(0, rightPart.transform.DOShakeRotation(0.5f, 10f))
				.Insert(0, roofLeftPart.transform.DOShakePosition(0.6f, 0.1f, 10, 90f, false, true))
				.Insert(0, roofLeftPart.transform.DOShakeRotation(0.6f, 12f))
				.Insert(0, roofRightPart.transform.DOShakePosition(0.5f, 0.1f, 10, 90f, false, true))
				.Insert(0, roofRightPart.transform.DOShakeRotation(0.5f, 15f))
				.Insert(0, nailLeftPart.transform.DOShakeRotation(0.5f, 20f))
				.Insert(0, nailRightPart.transform.DOShakeRotation(0.5f, 20f));
		}

		/// <summary>
		/// Each part rotates and moves relative to its current local pose over 0.5 s with OutSine,
		/// e.g. the bottom drops 2 units, and fades from 0.2 s to 0.5 s, so the sequence lasts 0.5
		/// s. The back parts first tint white over 0.2 s. The nails spin ±2000 degrees with
		/// FastBeyond360, about 5.6 full turns instead of the shortest path.
		/// </summary>
		private Sequence CreateDestructionSequence()
		{
			return TweenFactory.GameplaySequence()
				.SetAutoKill(true)
				.Insert(0.2f, bottomPart.DOFade(0, 0.3f))
				.Insert(0, bottomPart.transform.DOLocalRotate(new Vector3(0, 0, -45f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, bottomPart.transform.DOLocalMoveY(-2f, 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, leftPart.DOFade(0, 0.3f))
				.Insert(0, leftPart.transform.DOLocalRotate(new Vector3(0, 0, 45f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, leftPart.transform.DOLocalMove(new Vector3(-3f, -0.1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, middlePart.DOFade(0, 0.3f))
				.Insert(0, middlePart.transform.DOLocalRotate(new Vector3(0, 0, 20f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, middlePart.transform.DOLocalMove(new Vector3(-2f, -1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, rightPart.DOFade(0, 0.3f))
				.Insert(0, rightPart.transform.DOLocalRotate(new Vector3(0, 0, -30f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, rightPart.transform.DOLocalMove(new Vector3(3f, -0.1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0, backLeftPart.DOColor(Color.white, 0.2f))
				.Insert(0.2f, backLeftPart.DOFade(0, 0.3f))
				.Insert(0, backLeftPart.transform.DOLocalRotate(new Vector3(0, 0, 45f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, backLeftPart.transform.DOLocalMove(new Vector3(-2f, -0.2f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0, backRightPart.DOColor(Color.white, 0.2f))
				.Insert(0.2f, backRightPart.DOFade(0, 0.3f))
				.Insert(0, backRightPart.transform.DOLocalRotate(new Vector3(0, 0, -30f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, backRightPart.transform.DOLocalMove(new Vector3(2f, -0.2f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, roofLeftPart.DOFade(0, 0.3f))
				.Insert(0, roofLeftPart.transform.DOLocalRotate(new Vector3(0, 0, 40f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, roofLeftPart.transform.DOLocalMove(new Vector3(-1f, 2f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, roofRightPart.DOFade(0, 0.3f))
				.Insert(0, roofRightPart.transform.DOLocalRotate(new Vector3(0, 0, -20f), 0.5f).SetEase(Ease.OutSine))
				.Insert(0, roofRightPart.transform.DOLocalMove(new Vector3(1f, 1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, nailLeftPart.DOFade(0, 0.3f))
				.Insert(0, nailLeftPart.transform.DOLocalRotate(new Vector3(0, 0, 2000), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine))
				.Insert(0, nailLeftPart.transform.DOLocalMove(new Vector3(-5f, 5f), 0.5f).SetRelative().SetEase(Ease.OutSine))
				.Insert(0.2f, nailRightPart.DOFade(0, 0.3f))
				.Insert(0, nailRightPart.transform.DOLocalRotate(new Vector3(0, 0, -2000), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine))
				.Insert(0, nailRightPart.transform.DOLocalMove(new Vector3(4f, 3f), 0.5f).SetRelative().SetEase(Ease.OutSine));
		}
	}
}
