/*
 * Shows level objective progress in the gameplay HUD as a fill bar, plus either an "x of y" label
 * or, for balloon objectives, an icon slid along the bar. ShowProgress sets the icon sprite from
 * config and the fill amount, then draws the rest through a per-type handler table that Awake
 * fills, so Awake must run before the first ShowProgress call. ShowFlyingIconAnimation takes an
 * icon from the pool, flies it onto the objective icon, and returns it to the pool once its
 * animation ends.
 */
using System.Collections;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class GameplayObjectiveProgressView : MonoBehaviour
	{
		public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;
		public TextMeshProUGUI progressLabel;
		public Image objectiveIcon;
		public Image fillMask;

		public GameplayObjectiveProgressViewFlyingIconPool flyingIconPool;

		private delegate void ObjectiveProgressFunc(int progress, int goal);

		/// <summary>
		/// Handlers are keyed by objective type. A type that Awake does not register makes
		/// ShowProgress throw KeyNotFoundException.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<ObjectiveType, ObjectiveProgressFunc> progressHandlers =
			new System.Collections.Generic.Dictionary<ObjectiveType, ObjectiveProgressFunc>();

		private void Awake()
		{
			progressHandlers[ObjectiveType.GoldenHinges] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.Balloon] = ShowProgressBalloon;
			progressHandlers[ObjectiveType.Collectibles] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.Fire] = ShowProgressInLabel;
			progressHandlers[ObjectiveType.PigeonHouse] = ShowProgressInLabel;
		}
			
		public void ShowProgress(ObjectiveType objectiveType, int progress, int goal)
		{
			objectiveIcon.sprite = objectiveDescriptionsConfig.GetConfig(objectiveType).progressBarIcon;
			ShowProgressFill(progress, goal);
			progressHandlers[objectiveType](progress, goal);
		}

		public void ShowFlyingIconAnimation(Vector3 canvasPosition)
		{
			StartCoroutine(FlyingIconAnimationRoutine(canvasPosition));
		}

		private IEnumerator FlyingIconAnimationRoutine(Vector3 canvasPosition)
		{
			GameplayObjectiveProgressViewFlyingIconBehaviour flyingIcon = flyingIconPool.Spawn(objectiveIcon.transform);

			// The world position is set first, then local z is zeroed. This puts the icon in the
			// objective icon's plane while keeping the x/y of the given canvas position.
			flyingIcon.transform.position = canvasPosition;
			flyingIcon.transform.localPosition = new Vector3(
				flyingIcon.transform.localPosition.x,
				flyingIcon.transform.localPosition.y,
				0.0f
			);
			flyingIcon.transform.localScale = Vector3.one;

			flyingIcon.SetSprite(objectiveIcon.sprite);

			// Waiting on the icon's own coroutine means the despawn happens only after both the
			// flight and the impact particles finish.
			yield return flyingIcon.PlayFlyAnimationToLocalZero();

			flyingIconPool.Despawn(flyingIcon);
		}

		private void ShowProgressFill(int progress, int goal)
		{
			fillMask.fillAmount = NormalizedProgress(progress, goal);
		}

		private void ShowProgressInLabel(int progress, int goal)
		{
			progressLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, progress, goal);
		}

		private void ShowProgressBalloon(int progress, int goal)
		{
			progressLabel.text = string.Empty;
			float xMin = fillMask.rectTransform.rect.xMin;
			float xMax = fillMask.rectTransform.rect.xMax;
			// The icon's x becomes bar width times the fraction. For a 200-wide bar at 3 of 4, x
			// is 150. The label is cleared because the icon position shows the progress.
			objectiveIcon.rectTransform.anchoredPosition = new Vector2((xMax-xMin)*NormalizedProgress(progress, goal),
				objectiveIcon.rectTransform.anchoredPosition.y);
		}

		private static float NormalizedProgress(int progress, int goal)
		{
			// Progress past the goal is clamped, so 5 of 4 gives 1.25 and then 1. A goal of 0 also
			// yields 1, because infinity or NaN never compares below 1. Negative progress is not
			// clamped.
			return Mathf.Min((float) progress / goal, 1.0f);
		}
	}
}
