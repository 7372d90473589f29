/*
 * Shows an animated pointing hand at a spot inside highlightContainer. Show activates the object,
 * starts the animation coroutine, and places and rotates the panel. The coroutine fades the hand
 * in and then stores an endlessly looping tap sequence in loopSequence. Hide rewinds and kills
 * that sequence before deactivating the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class HighlightHandPanel : MonoBehaviour
	{
		public RectTransform highlightContainer;

		public Image handImage;

		public Image touchCircleImage;

		private Sequence loopSequence;

		public void Show(Vector2 handRelativePosition, float handRotation)
		{
			base.gameObject.SetActive(true);
			StartCoroutine(AnimateHandRoutine());
			Vector2 sizeDelta = highlightContainer.sizeDelta;
			// Positions are fractions of the container size: an 800x600 container with relative
			// position (0.5, 0.25) gives an anchoredPosition of (400, 150).
			float x = sizeDelta.x * handRelativePosition.x;
			Vector2 sizeDelta2 = highlightContainer.sizeDelta;
			Vector2 anchoredPosition = new Vector2(x, sizeDelta2.y * handRelativePosition.y);
			((RectTransform)base.transform).anchoredPosition = anchoredPosition;
			base.transform.rotation = Quaternion.Euler(0f, 0f, handRotation);
		}

		public void Hide()
		{
			if (loopSequence != null && loopSequence.IsActive())
			{
				// Rewinding before killing returns the hand and circle to their starting values,
				// so the next Show starts from a clean pose.
				loopSequence.Rewind();
				loopSequence.Kill();
			}
			loopSequence = null;
			base.gameObject.SetActive(false);
		}

		private IEnumerator AnimateHandRoutine()
		{
			touchCircleImage.transform.localScale = Vector3.zero;
			// From() makes the hand fade in from alpha 0 to its current alpha, and the loop starts
			// only once this fade completes.
			yield return TweenFactory.UISequence().SetAutoKill().Insert(0f, handImage.DOFade(0f, 0.2f).From()).WaitForCompletion();
			// Each loop lasts 3 seconds. The hand moves onto the circle, presses, the circle
			// pulses, and the hand returns. The empty callback at 3 s stretches the sequence so a
			// pause follows each tap. The return target is the hand's local position read here,
			// when the sequence is built.
			loopSequence = TweenFactory.UISequence().SetRecyclable(recyclable: true).SetAutoKill().SetLoops(-1)
				.Insert(0f, touchCircleImage.transform.DOScale(0f, 0f))
				.Insert(0f, handImage.transform.DOLocalMove(touchCircleImage.transform.localPosition, 0.3f))
				.Insert(1f, handImage.transform.DOScale(0.9f, 0.1f))
				.Insert(1f, touchCircleImage.DOFade(1f, 0.1f))
				.Insert(1.1f, touchCircleImage.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))
				.Insert(1.2f, touchCircleImage.transform.DOScale(0f, 0.1f).SetEase(Ease.InSine))
				.Insert(1.5f, handImage.transform.DOLocalMove(handImage.transform.localPosition, 0.3f))
				.Insert(1.5f, handImage.transform.DOScale(1f, 0.1f))
				.InsertCallback(3f, delegate
				{
				});
		}
	}
}
