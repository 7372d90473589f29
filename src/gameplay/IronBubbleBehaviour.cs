/*
 * Exposes the bubble's body, collider and grid node parts to the engines. Grid physics setup goes
 * through the shared helper. The three simulation modes are passed on to the GridNodeBehaviour.
 * Neighbour scans use the collider radius.
 */
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// An iron bubble: a heavy grid node that magnets pull and that never matches a colour.
	/// </summary>
	[SelectionBase]
	public class IronBubbleBehaviour : DataBehaviour<IronBubbleData>, IAdjacentNodeScanner, ICullableBehaviour
	{
		public Rigidbody2D rigidBody2D;

		public CircleCollider2D circleCollider;

		public GridNodeBehaviour gridNodeBehaviour;

		public IronMagnetInfluencedBehaviour ironMagnetInfluencedBehaviour;

		public void SetLayer(string layerName)
		{
			gameObject.layer = LayerMask.NameToLayer(layerName);
		}

		public void ConfigureForGrid()
		{
			GameElementPhysicsSetupHelper.ConfigureForGrid(this);
		}

		/// <summary>
		/// Grows with the collider radius by the shared grid coefficient, so resizing the collider
		/// also widens or narrows the search for neighbours.
		/// </summary>
		public float GetAdjacentNodeScanRadius()
		{
			return circleCollider.radius * GridNodeBehaviour.DEFAULT_ADJACENT_NODES_SCAN_RADIUS_COEFFICIENT;
		}

		public float GetCollisionRadius()
		{
			return circleCollider.radius;
		}

		public void SetNotSimulated()
		{
			gridNodeBehaviour.SetNotSimulated();
		}

		public void SetStaticSimulated()
		{
			gridNodeBehaviour.SetStaticSimulated();
		}

		public void SetFullSimulated()
		{
			gridNodeBehaviour.SetFullSimulated();
		}
	}
}
