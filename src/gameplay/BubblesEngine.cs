using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Owns the bubble objects: places grid bubbles, shoots, drops and removes them, keeps their
	/// physics set up for their state, and reports their collisions through its signals.
	/// </summary>
	public class BubblesEngine : BaseEngine, IBubblesEngine
	{
		public struct GridBubbleVO
		{
			public BubbleData bubble;
			public int gridX;
			public int gridY;
		}

		public struct BubbleBubbleCollisionVO
		{
			public BubbleData bubble1;
			public BubbleData bubble2;
			public ContactPoint2D contact;
		}

		public HexGrid hexGrid;
		public BubblesPool bubblesPool;
		public BubbleFlashEffectPool bubbleFlashEffectPool;
		public BubbleExplosionEffectPool bubbleExplosionEffectPool;

		/// <summary>
		/// Speed of a shot bubble in units per second; MaintainSpeedBehaviour keeps it through
		/// bounces.
		/// </summary>
		public float shotSpeed = 20f;

		private const float DROP_BUBBLE_RANDOM_FORCE_POWER = 2f;

		/// <summary>
		/// Distance from a bubble's centre to a neighbouring cell's centre.
		/// </summary>
		private const float NEIGHBOUR_DISTANCE = HexGrid.CELL_WIDTH;

		public Signal<BubbleData, BubbleData> BubbleBubblePreCollidesSignal { get; private set; }
		public Signal<BubbleBubbleCollisionVO> BubbleBubbleCollidesSignal { get; private set; }
		public Signal<BubbleData, LiftingBalloonData> BubbleLiftingBalloonCollisionSignal { get; private set; }
		public Signal<BubbleData, BubbleCollisionVO> BubbleObstacleCollidesSignal { get; private set; }

		public IColorSequencerSubEngine ColorSequencerSubEngine { get; set; }

		/// <summary>
		/// The signals exist before Awake, so behaviours and controllers can subscribe at any time.
		/// </summary>
		public BubblesEngine()
		{
			BubbleBubblePreCollidesSignal = new Signal<BubbleData, BubbleData>();
			BubbleBubbleCollidesSignal = new Signal<BubbleBubbleCollisionVO>();
			BubbleLiftingBalloonCollisionSignal = new Signal<BubbleData, LiftingBalloonData>();
			BubbleObstacleCollidesSignal = new Signal<BubbleData, BubbleCollisionVO>();
		}

		public void CreateBubble(GridBubbleVO gridBubble)
		{
			var bubble = gridBubble.bubble;
			var bubbleBehaviour = SpawnBubble(bubble);
			bubbleBehaviour.transform.position = hexGrid.ToWorldPosition(new IntVector2(gridBubble.gridX, gridBubble.gridY));

			// Culling is set up from the y position the bubble has on its grid cell.
			if (bubble.GridNodeData.PhysicsCullingInfo != null)
			{
				bubble.GridNodeData.PhysicsCullingInfo.Configure(bubbleBehaviour, bubbleBehaviour.transform.position.y);
			}

			UpdateBubblePhysicsConfiguration(bubble);
		}

		public void UpdateBubblePhysicsConfiguration(BubbleData bubble)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			switch (bubble.state)
			{
				case BubbleState.Shot:
					GameElementPhysicsSetupHelper.ConfigureForShot(bubbleBehaviour, bubble.predictedBouncesCounter);
					break;
				case BubbleState.Grid:
					GameElementPhysicsSetupHelper.ConfigureForGrid(bubbleBehaviour, bubble.isLastShotBubble);
					break;
				case BubbleState.Falling:
					GameElementPhysicsSetupHelper.ConfigureForDrop(bubbleBehaviour);
					break;
			}
		}

		public void RemoveBubble(BubbleData bubbleData)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
			if (ColorSequencerSubEngine != null)
			{
				ColorSequencerSubEngine.RemoveIndicator(bubbleBehaviour);
				ColorSequencerSubEngine.RemoveTransitions(bubbleBehaviour);
			}

			DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(bubbleData.GridNodeData);
			DetachDataBehaviour<BubbleData, BubbleBehaviour>(bubbleData);
			GameElementPhysicsSetupHelper.ConfigureForDespawn(bubbleBehaviour);
			bubblesPool.Despawn(bubbleBehaviour);
		}

		/// <summary>
		/// The bubble lets go of the grid and falls, with a small random push so dropped groups
		/// break apart.
		/// </summary>
		public void DropBubble(BubbleData droppingBubble)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(droppingBubble);
			bubbleBehaviour.Drop();
			GameElementPhysicsSetupHelper.ConfigureForDrop(bubbleBehaviour);
			var body = bubbleBehaviour.rigidbody2DHere;
			body.bodyType = RigidbodyType2D.Dynamic;
			body.constraints = RigidbodyConstraints2D.None;
			body.AddForce(Random.insideUnitCircle * DROP_BUBBLE_RANDOM_FORCE_POWER, ForceMode2D.Impulse);
		}

		/// <summary>
		/// The angle is in degrees from straight up, turning left as it grows: 0 gives (0, 1) and
		/// 90 gives (-1, 0).
		/// </summary>
		public void SpawnAndShootBubble(BubbleData bubble, float angle, Vector3 startPosition)
		{
			var bubbleBehaviour = SpawnBubble(bubble);
			bubbleBehaviour.transform.position = startPosition;
			bubbleBehaviour.transform.rotation = Quaternion.identity;

			UpdateBubblePhysicsConfiguration(bubble);

			var direction = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
			bubbleBehaviour.rigidbody2DHere.velocity = direction * shotSpeed;
			bubbleBehaviour.appearance.ShotAppearanceRoutine();
		}

		public Vector2 GetBubblePosition(BubbleData bubble)
		{
			return GetBehaviourFromData<BubbleBehaviour>(bubble).transform.position;
		}

		public Quaternion GetBubbleRotation(BubbleData bubble)
		{
			return GetBehaviourFromData<BubbleBehaviour>(bubble).transform.rotation;
		}

		public Vector2 GetBubbleVelocity(BubbleData bubble)
		{
			return GetBehaviourFromData<BubbleBehaviour>(bubble).rigidbody2DHere.velocity;
		}

		public void MakeBubbleCollisionDiscrete(BubbleData bubble)
		{
			GameElementPhysicsSetupHelper.ConfigureAsDiscrete(GetBehaviourFromData<BubbleBehaviour>(bubble));
		}

		/// <summary>
		/// True when the neighbouring cell up-left (TopLeft) or up-right (TopRight) of the bubble
		/// holds no other collider, so a power-up can be launched from there. None has no cell.
		/// </summary>
		public bool CheckFreeSpace(BubbleData bubble, PowerUpSpawningDirection direction)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			Vector2 offset;
			switch (direction)
			{
				case PowerUpSpawningDirection.TopLeft:
					offset = new Vector2(-0.5f, HexGrid.CELL_HEIGHT);
					break;
				case PowerUpSpawningDirection.TopRight:
					offset = new Vector2(0.5f, HexGrid.CELL_HEIGHT);
					break;
				default:
					return false;
			}

			Vector2 center = (Vector2) bubbleBehaviour.transform.position + (Vector2) (bubbleBehaviour.transform.rotation * (offset * NEIGHBOUR_DISTANCE));
			var hits = Physics2D.OverlapCircleAll(center, bubbleBehaviour.GetCollisionRadius() * 0.9f);
			for (int i = 0; i < hits.Length; i++)
			{
				var hit = hits[i];
				if (!hit.isTrigger && hit.gameObject != bubbleBehaviour.gameObject)
				{
					return false;
				}
			}

			return true;
		}

		public void MakeBubbleFallThrough(BubbleData bubbleData)
		{
			GameElementPhysicsSetupHelper.ConfigureAsFallThrough(GetBehaviourFromData<BubbleBehaviour>(bubbleData));
		}

		public void UpdateBubbleAppearanceColor(BubbleData bubbleData)
		{
			GetBehaviourFromData<BubbleBehaviour>(bubbleData).SetupAppearance(bubbleData.color);
		}

		public Coroutine StartFlashBubbleAnimation(BubbleColor color, Vector2 position, Quaternion rotation)
		{
			return StartCoroutine(FlashRoutine(color, position, rotation));
		}

		public Coroutine StartExplodeBubbleAnimation(BubbleColor color, Vector2 position, Quaternion rotation, float delay)
		{
			return StartCoroutine(ExplodeRoutine(color, position, rotation, delay));
		}

		public void PlayColorChangeTransition(BubbleData bubble, BubbleColor oldColor, float delay)
		{
			if (ColorSequencerSubEngine != null)
			{
				ColorSequencerSubEngine.PlayTransition(bubble, oldColor, delay);
			}
		}

		public void BuildColorSequencerIndicators(List<BubbleData> bubbles)
		{
			if (ColorSequencerSubEngine == null)
			{
				return;
			}

			for (int i = 0; i < bubbles.Count; i++)
			{
				ColorSequencerSubEngine.BuildIndicator(GetBehaviourFromData<BubbleBehaviour>(bubbles[i]));
			}
		}

		/// <summary>
		/// A pooled bubble may come back moved, spun or joined; it is reset and linked to both its
		/// bubble data and its grid node data.
		/// </summary>
		private BubbleBehaviour SpawnBubble(BubbleData bubble)
		{
			var bubbleBehaviour = bubblesPool.Spawn(transform);
			bubbleBehaviour.bubblesEngine = this;

			var body = bubbleBehaviour.rigidbody2DHere;
			body.bodyType = RigidbodyType2D.Dynamic;
			body.constraints = RigidbodyConstraints2D.None;
			body.velocity = Vector2.zero;
			body.angularVelocity = 0f;
			bubbleBehaviour.transform.rotation = Quaternion.identity;

			AttachBehaviourToData(bubble, bubbleBehaviour);
			AttachBehaviourToData(bubble.GridNodeData, bubbleBehaviour.gridNodeBehaviour);
			bubbleBehaviour.SetupAppearance(bubble.color);
			bubbleBehaviour.ShowAppearance();
			return bubbleBehaviour;
		}

		private IEnumerator FlashRoutine(BubbleColor color, Vector2 position, Quaternion rotation)
		{
			var flash = bubbleFlashEffectPool.Spawn(transform);
			flash.transform.position = position;
			flash.transform.rotation = rotation;
			yield return flash.StartEffectAnimation(color);
			bubbleFlashEffectPool.Despawn(flash);
		}

		/// <summary>
		/// The explosion waits for its delay, so pops can be staggered, then plays and goes back to
		/// its pool.
		/// </summary>
		private IEnumerator ExplodeRoutine(BubbleColor color, Vector2 position, Quaternion rotation, float delay)
		{
			var explosion = bubbleExplosionEffectPool.Spawn(transform);
			explosion.transform.position = position;
			explosion.transform.rotation = rotation;
			yield return explosion.StartSetupAndDelay(color, delay);
			yield return explosion.StartExplosionAnimation();
			bubbleExplosionEffectPool.Despawn(explosion);
		}
	}
}
