using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A sticky bubble: it sticks to any grid node it touches, on the grid and while falling, and
	/// reports each touch to its engine.
	/// </summary>
	[SelectionBase]
	public class StickyBubbleBehaviour : DataBehaviour<StickyBubbleData>, IAdjacentNodeScanner, ICullableBehaviour
	{
		public Rigidbody2D rigidBody2D;

		public CircleCollider2D circleCollider;

		public GridNodeBehaviour gridNodeBehaviour;

		public Transform appearance;

		private StickyBubbleEngine _stickyBubbleEngine;

		public void SetStickBubbleEngine(StickyBubbleEngine stickyBubbleEngine)
		{
			_stickyBubbleEngine = stickyBubbleEngine;
		}

		public void SetLayer(string layerName)
		{
			gameObject.layer = LayerMask.NameToLayer(layerName);
		}

		public void ConfigureForGrid()
		{
			GameElementPhysicsSetupHelper.ConfigureForGrid(this);
		}

		public void ConfigureForDrop()
		{
			GameElementPhysicsSetupHelper.ConfigureForDrop(this);
		}

		public void ConfigureForFallDown()
		{
			GameElementPhysicsSetupHelper.ConfigureForFallDown(this);
		}

		/// <summary>
		/// A short squash of the appearance when something sticks to the bubble.
		/// </summary>
		public void Wobble()
		{
			appearance.DOKill(true);
			appearance.DOPunchScale(new Vector3(0.2f, -0.2f, 0f), 0.4f, 6, 0.5f);
		}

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

		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (_stickyBubbleEngine != null && data != null && gameObject.activeInHierarchy && collision.gameObject.activeInHierarchy)
			{
				_stickyBubbleEngine.StickyBubbleCollisionSignal.Dispatch(this, collision.gameObject);
			}
		}
	}
}
