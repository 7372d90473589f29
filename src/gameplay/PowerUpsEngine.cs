/*
 * Engine that manages power-up views. It takes one behaviour per PowerUpData from the pool for
 * that data's type, binds the two together, and places the view on a bubble. SpawnPowerUp and
 * RemovePowerUp are a pair: the first attaches the view and subscribes to its signals, and the
 * second detaches it, unsubscribes, and returns it to the same type's pool. Signals from a view
 * carry behaviours; the engine re-dispatches them on its own signals carrying data. Sub-engine
 * properties expose type-specific logic, and a pooled particle effect plays spawn explosions.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public class PowerUpsEngine : BaseEngine, IPowerUpsEngine
	{
		public BubbleBehaviour bubblePrefabForGettingRadius;
		
		// Pools
		[Header("Prefab pools")]
		public PowerUpsPool			bombPool;
		public PowerUpsPool			fireCrackerPool;
		public PowerUpsPool			jumpingBombPool;
        public PowerUpsPool			fireBombPool;
        public PowerUpsPool			colorSplashPool;
        public PowerUpsPool			arrowPool;
		
		public ParticleExplosionEffectPool powerUpEffectPool;

		// Sub-engines
		[Space]
		public BombPowerUpSubEngine			        bombSubEngine;
		public FirecrackerPowerUpSubEngine	        firecrackerSubEngine;
		public JumpingBombPowerUpSubEngine	        jumpingBombSubEngine;
		public FireBombPowerUpSubEngine		        fireBombSubEngine;
      public ColorSplashPowerUpSubEngine          colorSplashSubEngine;
		public ArrowPowerUpSubEngine                arrowSubEngine;

		private const float DEFAULT_EXPLOSION_RADIUS_IN_BUBBLE_RADIUSES = 3.5f;

		public Signal<LiftingBalloonData> PowerUpEnteredLiftingBalloonSignal { get; private set; }
		public Signal<BubbleData> PowerUpSpawnedOnBubble { get; private set; }
		public PowerUpsEngine()
		{
			PowerUpEnteredLiftingBalloonSignal	= new Signal<LiftingBalloonData>();
			PowerUpSpawnedOnBubble				= new Signal<BubbleData>();
		}
		
		/// <summary>
		/// Spawn and removal both look up the pool here, so a view goes back to the pool it came
		/// from. Any type without a case throws.
		/// </summary>
		private PowerUpsPool PoolForType(PowerUpType type)
		{
			switch (type)
			{
				case PowerUpType.Bomb:			return bombPool;
				case PowerUpType.Firecracker:	return fireCrackerPool;
				case PowerUpType.JumpingBomb:	return jumpingBombPool;
				case PowerUpType.FireBomb:		return fireBombPool;
				case PowerUpType.ColorSplash:    return colorSplashPool;
				case PowerUpType.Arrow:    return arrowPool;
			}
			throw new UnityException("Unsupported power-up type " + type);
		}

		public void SpawnPowerUp(PowerUpData powerUp, PowerUpSpawningLocationVO location)
		{
			// The pool spawns the view with no parent; Spawn below reparents it under the target
			// bubble.
			var powerUpBehaviour = PoolForType(powerUp.type).Spawn(null);
			AttachBehaviourToData<PowerUpBehaviour, PowerUpData>(powerUp, powerUpBehaviour);
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(location.bubble);
			// Listeners are added after this call. That is still before the tween's callback at
			// 0.2 or 0.3, so the bubble signal is heard.
			powerUpBehaviour.Spawn(bubbleBehaviour, location, location.origin);
			AttachBehaviourToData<PowerUpBehaviour, PowerUpData>(powerUp, powerUpBehaviour);
			AddSignalListeners(powerUpBehaviour);
		}

		public void DetachPowerUpFromBubble(PowerUpData powerUpData)
		{
			PowerUpBehaviour powerUpBehaviour = GetBehaviourFromData<PowerUpBehaviour>(powerUpData);
			// Completing the tween first keeps it from pulling the view back to the bubble after
			// reparenting. It also fires the bubble signal if that had not fired yet.
			powerUpBehaviour.CancelSpawnAnimation();
			// Passing true keeps the world position, so the power-up stays where it is on screen
			// as it leaves the bubble.
			powerUpBehaviour.transform.SetParent (transform, true);
		}

		public Vector2 GetPowerUpPosition(PowerUpData powerUpData)
		{
			PowerUpBehaviour powerUpBehaviour = GetBehaviourFromData<PowerUpBehaviour>(powerUpData);
			return (Vector2) powerUpBehaviour.transform.position;
		}

		public void RemovePowerUp(PowerUpData powerUp)
		{
			var powerUpBehaviour = DetachDataBehaviour<PowerUpData, PowerUpBehaviour>(powerUp);
			// Unsubscribing before despawn means a pooled view, when reused, carries only the
			// listeners added by its next SpawnPowerUp.
			RemoveSignalListeners(powerUpBehaviour);
			PoolForType(powerUp.type).Despawn(powerUpBehaviour);
		}

		public Coroutine StartPowerUpSpawnExplosion(Vector2 position)
		{
			// The routine runs on this engine, and callers can yield on the returned Coroutine to
			// wait until the effect ends.
			return StartCoroutine(ExplosionRoutine(position));
		}

		// Execute power-up logic
		public IBombPowerUpSubEngine		BombSubEngine		{ get { return bombSubEngine; } }
		public IFirecrackerPowerUpSubEngine	FirecrackerSubEngine{ get { return firecrackerSubEngine; } }
		public IJumpingBombPowerUpSubEngine	JumpingBombSubEngine{ get { return jumpingBombSubEngine; } }
		public IFireBombPowerUpSubEngine	FireBombSubEngine	{ get { return fireBombSubEngine; } }
		public IColorSplashPowerUpSubEngine	ColorSplashSubEngine	{ get { return colorSplashSubEngine; } }
		public IArrowPowerUpSubEngine	ArrowSubEngine	{ get { return arrowSubEngine; } }
		
		private void AddSignalListeners(PowerUpBehaviour powerUpBehaviour)
		{
			powerUpBehaviour.PowerUpSpawnedOnBubbleSignal.AddListener(HandlePowerUpSpawnedOnBubble);
			powerUpBehaviour.PowerUpEnteredLiftingBalloonSignal.AddListener(HandlePowerupEnteredLiftingBalloon);
		}

		private void RemoveSignalListeners(PowerUpBehaviour powerUpBehaviour)
		{
			powerUpBehaviour.PowerUpSpawnedOnBubbleSignal.RemoveListener(HandlePowerUpSpawnedOnBubble);
			powerUpBehaviour.PowerUpEnteredLiftingBalloonSignal.RemoveListener(HandlePowerupEnteredLiftingBalloon);
		}
		
		private void HandlePowerupEnteredLiftingBalloon(LiftingBalloonBehaviour liftingBalloonBehaviour)
		{
			// Translates the view into its data, so listeners of the engine deal only in data.
			PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour.data);
		}

		private void HandlePowerUpSpawnedOnBubble(BubbleBehaviour bubbleBehaviour)
		{
			PowerUpSpawnedOnBubble.Dispatch(bubbleBehaviour.data);
		}
		#region Routines

		private IEnumerator ExplosionRoutine(Vector2 position)
		{
			// The effect is spawned under the engine, moved to the given world position, and
			// returned to the pool only after its animation finishes.
			ParticleExplosionEffectBehaviour explosionBehaviour = powerUpEffectPool.Spawn(transform);
			explosionBehaviour.transform.position = position;
			
			yield return explosionBehaviour.StartEffectAnimation();
			
			powerUpEffectPool.Despawn(explosionBehaviour);
		}
		#endregion
	}
}
