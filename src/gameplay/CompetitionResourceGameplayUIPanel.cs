/*
 * Shows a running resource counter and animates each collected amount flying from a gameplay world
 * point toward the counter. Configure must run first so the animations get the resource sprite.
 * Each collect runs its own coroutine, returns its animation to the pool when done, and only then
 * adds its amount, so overlapping collects each add their share as they land.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.city;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
	public class CompetitionResourceGameplayUIPanel : MonoBehaviour
	{
		public CompetitionResourceGameplayCollectAnimationPool animationPool;
		public Image                                    icon;
		public Canvas                                   canvas;
		public RectTransform                            canvasRect;
		public TextMeshProUGUI                          amountLabel;

		private Sprite _iconSprite;
		private int    _displayedAmount;

		public void Configure(TimedEventCompetitionGeneralDescriptionConfig generalDescriptionConfig)
		{
			_iconSprite = generalDescriptionConfig.resourceSprite;
			icon.sprite = _iconSprite;
		}

		public void ResetAmount() => UpdateAmount(0);

		public void PlayCollectAnimation(int amount, Vector2 originWorldPosition, Camera gameplayCamera,
		                                 Camera uiCamera)
		{
			StartCoroutine(CollectAnimationRoutine(amount, originWorldPosition, gameplayCamera, uiCamera));
		}

		private IEnumerator CollectAnimationRoutine(int amount, Vector2 originWorldPosition, Camera gameplayCamera,
		                                            Camera uiCamera)
		{
			// The icon's transform is passed to Spawn; Play later moves the animation to its
			// parent's local origin.
			var collectAnimation = animationPool.Spawn(icon.transform);
			var launchPosition = WorldToCanvasPosition(gameplayCamera, uiCamera, originWorldPosition);
			collectAnimation.transform.position = launchPosition;
			// Local z is reset so the animation sits flat on its parent's plane.
			collectAnimation.transform.localPosition = new Vector3(collectAnimation.transform.localPosition.x,
			                                                       collectAnimation.transform.localPosition.y, 0);
			collectAnimation.transform.localScale = Vector3.one;
			collectAnimation.Configure(_iconSprite, amount);
			yield return collectAnimation.Play();
			animationPool.Despawn(collectAnimation);
			// The total is read at landing time, so concurrent routines don't overwrite each
			// other's additions.
			UpdateAmount(_displayedAmount + amount);
		}

		private void UpdateAmount(int amount)
		{
			_displayedAmount = amount;
			amountLabel.text = L.FormatNumber(_displayedAmount);
		}

		private Vector2 WorldToCanvasPosition(Camera worldCamera, Camera uiCamera, Vector3 position)
		{
			var screenPoint = RectTransformUtility.WorldToScreenPoint(worldCamera, position);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPoint, uiCamera, out Vector2 localPoint);
			return canvas.transform.TransformPoint(localPoint);
		}
	}
}
