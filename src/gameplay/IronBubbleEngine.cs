/*
 * Spawns iron bubbles from data, either placed on a hex grid cell or launched from a start
 * position, and keeps a fixed-capacity array of their magnet-influenced components. One
 * FixedUpdate and one camera-signal handler then drive every stored component, instead of each
 * bubble running its own Unity callbacks. PrepareIronBubbleCreation must run before any
 * CreateIronBubble call because it allocates that array. SetActiveMagnetsProvider should also run
 * first, so that each placed bubble receives the provider. Destroying a bubble nulls its slot
 * rather than compacting the array, so both update loops skip null entries.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.gameplay {
	public class IronBubbleEngine : BaseHexGridEngine, IIronBubbleEngine {
		
        public IronBubbleBehaviour prefab;

		public ParticleExplosionEffectPool ironBubbleExplosionPool;
		
		private IActiveMagnetsProvider _magnetsProvider;
		
		private const float DROP_BUBBLE_RANDOM_FORCE_POWER = 150f;
		private const float SHOOTING_IRON_BUBBLE_POWER = 550f;
		
		#region Influenced Behaviours
		private IronMagnetInfluencedBehaviour[] _influencedBehaviours;
		private int _influencedBehavioursCount;
		#endregion

		private IGameplayCameraEngine _cameraEngine;

		/// <summary>
		/// count is the capacity. CreateIronBubble writes to the next free slot, so creating more
		/// than count bubbles throws IndexOutOfRangeException.
		/// </summary>
		public void PrepareIronBubbleCreation(int count) {
			_influencedBehaviours = new IronMagnetInfluencedBehaviour[count];
		}

		public void SetActiveMagnetsProvider(IActiveMagnetsProvider activeMagnetsProvider) {
			this._magnetsProvider = activeMagnetsProvider;
		}
		
		public void CreateIronBubble(IronBubbleData data, int gridX, int gridY) {
			IronBubbleBehaviour behaviour = this.SpawnIronBubble(data);
			GameObject gameObject = behaviour.gameObject;
			IronMagnetInfluencedBehaviour influenceBehaviour = behaviour.ironMagnetInfluencedBehaviour;
			
			gameObject.transform.position = this._hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));

			var culling = data.GridNodeData.PhysicsCullingInfo;
			// Culling is configured with the world y computed on the line above, so the position
			// must be set first.
			culling.Configure(behaviour.gridNodeBehaviour, gameObject.transform.position.y);

			influenceBehaviour.magnetsProvider = this._magnetsProvider;
			// Appended at the next slot. With capacity 3 and two bubbles already created, this one
			// goes to index 2 and the count becomes 3.
			_influencedBehaviours[_influencedBehavioursCount] = influenceBehaviour;
			_influencedBehavioursCount++;
		}
		
		public void DropIronBubble(IronBubbleData ironBubbleData) {
			IronBubbleBehaviour ironBubbleBehaviour = GetBehaviourFromData<IronBubbleBehaviour>(ironBubbleData);
			
			GameElementPhysicsSetupHelper.ConfigureForDrop(ironBubbleBehaviour);
			
			// insideUnitCircle returns a random vector of length 0 to 1, so the impulse has a
			// random direction and a magnitude between 0 and 150.
			ironBubbleBehaviour.rigidBody2D.AddForce(Random.insideUnitCircle * DROP_BUBBLE_RANDOM_FORCE_POWER, ForceMode2D.Impulse);
		}
		
		public void DestroyIronBubble(IronBubbleData data) {
			DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(data.GridNodeData);
			IronBubbleBehaviour behaviour = DetachDataBehaviour<IronBubbleData, IronBubbleBehaviour>(data);
			IronMagnetInfluencedBehaviour influenceBehaviour = behaviour.ironMagnetInfluencedBehaviour;
			
			// Linear search by reference. The slot is nulled rather than removed, so the other
			// indexes stay valid and the count is unchanged.
			for (int i = 0; i < _influencedBehavioursCount; ++i) {
				IronMagnetInfluencedBehaviour influencedBehaviour = _influencedBehaviours[i];
				if (influencedBehaviour == influenceBehaviour) {
					_influencedBehaviours[i] = null;
					break;
				}
			}

			// The position is captured before deactivation. The coroutine runs on this engine, so
			// the explosion plays on after the bubble object is switched off.
			StartCoroutine(this.ExplosionRoutine(behaviour.transform.position));
			behaviour.DeactivateGameObject();
		}
		
		public void MakeIronBubbleFallThrough(IronBubbleData data) {
			IronBubbleBehaviour behaviour = GetBehaviourFromData<IronBubbleBehaviour>(data);
			GameElementPhysicsSetupHelper.ConfigureForFallDown(behaviour);
		}
		
		public void SpawnAndShootIronBubble(IronBubbleData data, float angle, Vector3 startPosition) {
			IronBubbleBehaviour ironBubbleBehaviour = SpawnIronBubble(data);
			ironBubbleBehaviour.transform.position = startPosition;
			
			// angle is in degrees, with 0 pointing straight up and positive values turning toward
			// -x: angle 0 gives (0, 1) and angle 90 gives (-1, 0). The impulse magnitude is 550.
			Vector2 shootDirection = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
			
			ironBubbleBehaviour.rigidBody2D.AddForce(SHOOTING_IRON_BUBBLE_POWER * shootDirection, ForceMode2D.Impulse);
			GameElementPhysicsSetupHelper.ConfigureForDrop(ironBubbleBehaviour);
		}
		
		public void RegisterToGameplayCameraUpdate(IGameplayCameraEngine cameraEngine) {
			cameraEngine.GameplayerCameraUpdateSignal.AddListener(CameraUpdate);
		}

		private IronBubbleBehaviour SpawnIronBubble(IronBubbleData data) {
			var behaviour = Instantiate(prefab, transform);

			// Binds the bubble data and its grid node data to their behaviours, so later Get and
			// Detach calls can find them.
			AttachBehaviourToData(data, behaviour);
			AttachBehaviourToData(data.GridNodeData, behaviour.gridNodeBehaviour);

			return behaviour;
		}


		private IEnumerator ExplosionRoutine(Vector3 position) {
			var explosionBehaviour = this.ironBubbleExplosionPool.Spawn(this.transform);
            explosionBehaviour.transform.position = position;
            
            // Waits for the pooled effect's animation to finish before returning the effect to the
            // pool.
            yield return explosionBehaviour.StartEffectAnimation();

            this.ironBubbleExplosionPool.Despawn(explosionBehaviour);
		}

		private void FixedUpdate() {
			float deltaTime = Time.fixedDeltaTime;
			for (int i = 0; i < _influencedBehavioursCount; ++i) {
				IronMagnetInfluencedBehaviour influencedBehaviour = _influencedBehaviours[i];
				if (influencedBehaviour != null) {
					influencedBehaviour.OptimizedFixedUpdate(deltaTime);
				}
			}
		}

		/// <summary>
		/// Invoked through the camera signal. It passes the screen bounds so each behaviour can
		/// skip its visual work while off screen.
		/// </summary>
		private void CameraUpdate(CameraUpdateValues cameraUpdateValues) {
			for (int i = 0; i < _influencedBehavioursCount; ++i) {
				IronMagnetInfluencedBehaviour influencedBehaviour = _influencedBehaviours[i];
				if (influencedBehaviour != null) {
					influencedBehaviour.OptimizedUpdate(Time.deltaTime, cameraUpdateValues.screenBottomY, cameraUpdateValues.screenTopY);
				}
			}
		}
	}
}
