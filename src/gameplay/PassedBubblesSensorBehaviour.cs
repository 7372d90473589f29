/*
 * Trigger sensor that turns bubbles and breakable bouncers crossing it into the owning balloon's
 * signals, carrying both data objects.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class PassedBubblesSensorBehaviour : MonoBehaviour
	{
		public ObjectiveBalloonBehaviour objectiveBalloon;
		
		public void OnTriggerEnter2D (Collider2D collision)
		{
			// Colliders on inactive objects are ignored.
			if (!collision.gameObject.activeInHierarchy)
				return;

			// Plain, iron and sticky bubbles all share the grid-node path and signal.
			if (collision.CompareTag(Tags.BUBBLE) || collision.CompareTag(Tags.IRON_BUBBLE) || collision.CompareTag(Tags.STICKY_BUBBLE))
			{
				GridNodeBehaviour gridNodeBehaviour = collision.GetComponent<GridNodeBehaviour>();

				GridNodeData gridNodeData = gridNodeBehaviour.data;
				ObjectiveBalloonData balloonData = objectiveBalloon.data;
				// Both data objects must be set; if either the node's or the balloon's data is
				// missing, nothing is dispatched.
				if (gridNodeData != null && balloonData != null)
				{
					objectiveBalloon.gridNodeEnterBottomSensorSignal.Dispatch(gridNodeData, balloonData);
				}
			}
			if (collision.CompareTag(Tags.BREAKABLE_BOUNCER))
			{
				BreakableBouncerBehaviour breakableBouncerBehaviour = collision.GetComponent<BreakableBouncerBehaviour>();

				BreakableBouncerData bouncerData = breakableBouncerBehaviour.data;
				ObjectiveBalloonData balloonData = objectiveBalloon.data;
				if (breakableBouncerBehaviour && bouncerData != null && balloonData != null)
				{
					objectiveBalloon.breakableBouncerEnterBottomSensorSignal.Dispatch(bouncerData, balloonData);
				}
			}
		}
	}
}
