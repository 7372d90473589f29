/*
 * Animated marker that follows a target transform every frame and spins while it is shown.
 * StartAnimation resets the pose and then, over 0.5 s, turns the marker half a circle, shrinks it
 * from 2x to 1x and fades it in. It also starts an endless loop that turns the inner container
 * once every 10 s. EndAnimation spins and fades the marker out, then kills the loop. The marker
 * collapses to zero when it is the selected target and grows back to 2x otherwise.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class TapTargetBehaviour : DataBehaviour<TapTargetData>
	{
		public SpriteRenderer spriteRenderer;
		public Transform rotationContainer;

		private Tween _rotationTween;
		/// <summary>
		/// While this is null, Update leaves the marker where it is.
		/// </summary>
		private Transform _targetTransform;

		public void SetTargetTransform(Transform targetTransform)
		{
			_targetTransform = targetTransform;
		}

		public void StartAnimation()
		{
			spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			transform.localScale = Vector3.one * 2.0f;
			transform.localRotation = Quaternion.identity;
			rotationContainer.localRotation = Quaternion.identity;

			TweenFactory
				.UISequence()
				.SetRecyclable(true)
				.SetAutoKill()
				.Insert(0.0f, transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 180.0f), 0.5f))
				.Insert(0.0f, transform.DOScale(1.0f, 0.5f))
				.Insert(0.0f, spriteRenderer.DOFade(1.0f, 0.3f));

			_rotationTween =
				TweenFactory
					.UISequence()
					.SetRecyclable()
					.Append(rotationContainer
						.DOLocalRotate(new Vector3(0.0f, 0.0f, 360.0f), 10.0f, RotateMode.FastBeyond360)
						.SetEase(Ease.Linear))
					.SetLoops(-1)
					.SetEase(Ease.Linear);
		}

		public Coroutine EndAnimation(bool isSelectedTarget)
		{
			return StartCoroutine(EndAnimationRoutine(isSelectedTarget));
		}

		protected void Update()
		{
			if (_targetTransform != null)
			{
				transform.position = _targetTransform.position;
			}
		}

		private IEnumerator EndAnimationRoutine(bool isSelectedTarget)
		{
			yield return
				TweenFactory
					.UISequence()
					.SetRecyclable(true)
					.SetAutoKill()
					.Insert(0.0f, transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 360.0f), 0.5f))
					.Insert(0.0f, transform.DOScale(isSelectedTarget ? 0.0f : 2.0f, 0.5f))
					.Insert(0.0f, spriteRenderer.DOFade(0.0f, 0.3f))
					.WaitForCompletion();

			// Kill(true) completes the loop before killing it. The field is cleared so a later
			// StartAnimation begins with a fresh loop.
			_rotationTween?.Kill(true);
			_rotationTween = null;
		}
	}
}
