/*
 * Spawns and removes tap target markers over hinged bubbles. ShowTapTarget creates a marker that
 * follows the bubble's hinge, links the marker to its data and starts its intro. HideTapTarget
 * waits for the outro to finish before unlinking and destroying the marker.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class TapTargetOverlayEngine : BaseEngine, ITapTargetOverlayEngine
	{
		public TapTargetBehaviour tapTargetPrefab;

		public void ShowTapTarget(TapTargetData targetData)
		{
			TapTargetBehaviour behaviour = Instantiate(tapTargetPrefab.gameObject).GetComponent<TapTargetBehaviour>();

			behaviour.SetTargetTransform(GetHingeTransformFromBubble(targetData.bubbleData));
			AttachBehaviourToData(targetData, behaviour);
			behaviour.StartAnimation();
		}

		public void HideTapTarget(TapTargetData targetData, bool isSelectedTarget)
		{
			StartCoroutine(HideTapTargetRoutine(targetData, isSelectedTarget));
		}

		private static IEnumerator HideTapTargetRoutine(TapTargetData targetData, bool isSelectedTarget)
		{
			TapTargetBehaviour target = GetBehaviourFromData<TapTargetBehaviour>(targetData);

			yield return target.EndAnimation(isSelectedTarget);
			DetachDataBehaviour<TapTargetData, TapTargetBehaviour>(targetData);
			Destroy(target.gameObject);
		}

		/// <summary>
		/// Checks the plain hinge, then the switching hinge, then the rotating hinge, and uses the
		/// first one present. A bubble with none of them logs a warning and returns null, which
		/// leaves the marker unanchored.
		/// </summary>
		private static Transform GetHingeTransformFromBubble(BubbleData bubbleData)
		{
			Transform hingeTransform = null;

			if (bubbleData.hinge != null)
			{
				hingeTransform = GetBehaviourFromData<BaseHingeBehaviour>(bubbleData.hinge).transform;
			}
			else if (bubbleData.switchingHinge != null)
			{
				hingeTransform = GetBehaviourFromData<SwitchingHingeBehaviour>(bubbleData.switchingHinge).transform;
			}
			else if (bubbleData.rotatingHinge != null)
			{
				hingeTransform = GetBehaviourFromData<RotatingHingeBehaviour>(bubbleData.rotatingHinge).transform;
			}
			else
			{
				SBDebug.LogWarning("Invalid bubble for hinge tap target engine.");
			}

			return hingeTransform;
		}
	}
}
