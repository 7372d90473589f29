/*
 * Runs a looping tutorial for a hinge-removing booster: a hand taps the magnet icon, which shows a
 * spinning crosshair, then taps the hinge, which drops the screw side and bubbles while the
 * counter goes from 3 to 2. CreateAnimationSequence sets the starting look and appends three
 * sub-sequences that play back to back. The crosshair spin is a coroutine, switched on and off by
 * sequence callbacks through a shared flag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.foundation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
	public class TutorialRemoveHingeBoostSceneAnimator : TutorialSceneAnimator
	{
		public Image magnetIconActive;
		public Image magnetIconNotActive;
		public Image hinge, screwSide;
		public Image target;
		public Image hand;
		public Image tap;
		public TextMeshProUGUI amount;

		public List<BubbleTargetPair> bubbletTargetPairList;
		public Transform handContainer;
		public Transform handTargetIcon, handTargetHinge;

		public Transform crosshairContainer;

		public Transform screwSideTarget;
		private bool _isTargetVisible;
		private float _currentRotation;

		public override Sequence CreateAnimationSequence()
		{
			// These values are set once, when the sequence is built; per-loop resets come from the
			// zero-length fades and callbacks inside the sequence.
			var transparentWhite = new Color(1f, 1f, 1f, 0f);
			magnetIconActive.color = transparentWhite;
			target.color                     = transparentWhite;
			target.transform.localScale      = Vector3.one * 2f;
			target.transform.localRotation   = Quaternion.Euler(0f, 0f, -300f);
			tap.transform.localScale         = Vector3.zero;
			hand.color                       = transparentWhite;
			screwSide.color                  = transparentWhite;

			// Appended parts start when the previous one ends: the hand move lasts 2 s (1.5 +
			// 0.5), the icon tap 1.1 s (0.9 + 0.2) and the hinge tap 3 s, so one loop takes about
			// 6.1 s.
			return TweenFactory.UISequence()
			                   .AppendCallback(SetInitialAmount)
			                   .Insert(0f, magnetIconNotActive.DOFade(1f, 0f))
			                   .Insert(0f, magnetIconActive.DOFade(0f, 0f))
			                   .Append(CreateMoveHandToIconSequence())
			                   .Append(CreateTapAndActivateIconSequence())
			                   .Append(CreateTapAndDropBubblesSequence());
		}

		private Tween CreateMoveHandToIconSequence() =>
			TweenFactory.UISequence()
			            .Insert(1f, hand.DOFade(1f, 0.3f))
			            .Insert(1f, handContainer.DOLocalMove(handContainer.localPosition + Vector3.up * 10f, 0.3f))
			            .Insert(1.5f, handContainer.DOLocalMove(handTargetIcon.localPosition, 0.5f));

		private Tween CreateTapAndActivateIconSequence() =>
			TweenFactory.UISequence()
			            .Insert(0.5f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
			            .Insert(0.7f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
			            .Insert(0.7f, tap.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutSine))
			            .Insert(0.9f, tap.transform.DOScale(0f, 0.2f).SetEase(Ease.OutSine))
			            .Insert(0.7f, magnetIconActive.DOFade(1f, 0f))
			            .Insert(0.7f, magnetIconNotActive.DOFade(0f, 0f))
			            .Insert(0.7f, target.DOFade(1f, 0.3f))
			            .Insert(0.7f, target.transform.DORotate(Vector3.zero, 0.3f))
			            .Insert(0.7f, target.transform.DOScale(Vector3.one, 0.3f))
			            .InsertCallback(0.7f, StartTargetRotation);

		private Tween CreateTapAndDropBubblesSequence()
		{
			var sequence = TweenFactory.UISequence();
			sequence
			   .Insert(1f, handContainer.DOLocalMove(handTargetHinge.localPosition, 0.5f))
			   .Insert(1.5f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
			   .Insert(1.7f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
			   .Insert(1.7f, tap.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutSine))
			   .Insert(1.9f, tap.transform.DOScale(0f, 0.2f).SetEase(Ease.OutSine))
			   .Insert(1.7f, magnetIconNotActive.DOFade(1f, 0f))
			   .Insert(1.7f, magnetIconActive.DOFade(0f, 0f))
			   .Insert(1.7f, target.DOFade(0f, 0.3f))
			   .Insert(1.7f, target.transform.DORotate(Vector3.zero * 360f, 0.3f))
			   .Insert(1.7f, target.transform.DOScale(Vector3.zero, 0.3f))
			   .Insert(1.7f, hinge.DOFade(0f, 0f))
			   .Insert(1.7f, screwSide.DOFade(1f, 0f))
			   .Insert(1.7f, screwSide.transform.DOLocalMoveX(screwSideTarget.localPosition.x, 0.5f))
			   .Insert(1.7f,
			           screwSide.transform.DOLocalMoveY(screwSideTarget.localPosition.y, 0.5f).SetEase(Ease.InBack))
			   .Insert(1.7f,
			           screwSide.transform.DOLocalRotate(new Vector3(0, 0, 1000), 0.5f, RotateMode.FastBeyond360))
			   .Insert(2.1f, screwSide.DOFade(0f, 0.1f))
			   .InsertCallback(1.7f, SetDecreasedAmount);

			// Each bubble falls with the same timing as the screw side, then at 3 s a zero-length
			// move snaps it back to the position it had when the sequence was built, ready for the
			// next loop.
			foreach (var pair in bubbletTargetPairList)
			{
				sequence
				   .Insert(1.7f, pair.bubble.transform.DOLocalMoveX(pair.target.localPosition.x, 0.5f))
				   .Insert(1.7f,
				           pair.bubble.transform.DOLocalMoveY(pair.target.localPosition.y, 0.5f).SetEase(Ease.InBack))
				   .Insert(3f, pair.bubble.transform.DOLocalMove(pair.bubble.transform.localPosition, 0));
			}

			return sequence
			      .Insert(3f, hinge.DOFade(1f, 0f))
			      .InsertCallback(2f, EndTargetRotation);
		}

		/// <summary>
		/// Runs at the start of every loop, so the counter reads 3 until the hinge tap lowers it at
		/// 1.7 s.
		/// </summary>
		private void SetInitialAmount() => amount.text = "3";
		private void SetDecreasedAmount() => amount.text = "2";

		private void StartTargetRotation()
		{
			_isTargetVisible = true;
			StartCoroutine(RotateTargetRoutine());
		}

		private void EndTargetRotation() => _isTargetVisible = false;

		/// <summary>
		/// Turns the crosshair half a degree per frame, so its speed follows the frame rate; the
		/// loop ends on the first frame after the flag is cleared.
		/// </summary>
		private IEnumerator RotateTargetRoutine()
		{
			while (_isTargetVisible)
			{
				crosshairContainer.localRotation = Quaternion.Euler(0f, 0f, _currentRotation);
				// The C# remainder keeps the sign, so the angle stays between -360 and 0: after
				// 720 frames from 0 it is -360 % 360 = 0. The angle carries over between loops.
				_currentRotation = (_currentRotation - 0.5f) % 360;
				yield return null;
			}
		}

		/// <summary>
		/// Inspector-editable pairing of a bubble image with the transform whose local position it
		/// falls to.
		/// </summary>
		[System.Serializable]
		public class BubbleTargetPair
		{
			public Image     bubble;
			public Transform target;
		}
	}
}
