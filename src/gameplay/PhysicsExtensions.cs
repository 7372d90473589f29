using UnityEngine;

namespace fenlevio.gameplay
{
	public static class PhysicsExtensions
	{
		/// <summary>
		/// Makes the physics engine take up the collider's new layer (and drop contacts it should
		/// no longer have) by switching the collider off and on again.
		/// </summary>
		public static void Refresh(this Collider2D collider)
		{
			if (collider.enabled)
			{
				collider.enabled = false;
				collider.enabled = true;
			}
		}

		/// <summary>
		/// Sets the joint's distance to the current distance between its two anchor points, so the
		/// joint holds the bodies where they are now.
		/// </summary>
		public static void AutoAdjustDistance(this DistanceJoint2D joint)
		{
			joint.autoConfigureDistance = false;
			Vector2 anchor = joint.transform.TransformPoint(joint.anchor);
			Vector2 connectedAnchor = joint.connectedBody != null
				? (Vector2) joint.connectedBody.transform.TransformPoint(joint.connectedAnchor)
				: joint.connectedAnchor;
			joint.distance = Vector2.Distance(anchor, connectedAnchor);
		}
	}
}
