/*
 * Runs the gauge UI that shows a power-up icon from a config, shows fill progress and plays flying
 * collection effects. Each effect is spawned from a pool at a given position and velocity, moves
 * under physics for a while, then turns kinematic and flies along a curve to a destination
 * transform. It holds there, then goes back to its pool. A cooldown shared by all effects stops
 * their sounds from stacking when several arrive at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class GameplayCompanionGaugeView : MonoBehaviour
	{
		public struct CollectionEffectVo
		{
			public Vector3 position;
			public Quaternion rotation;
			public Vector3 velocity;
			public BubbleColor color;
			public bool isFloaty;
		}

		public Image powerUpIcon;
		public Image progressBarFill;
		public PowerUpDescriptionConfig powerUpDescriptionConfig;
		public Transform flyingCollectionEffectDestination;
		public BubbleCollectionEffectPool bubbleCollectionEffectPool;
		public ShardCollectionEffectPool shardCollectionEffectPool;
		public Animation fillupAnimation;

		/// <summary>
		/// Seconds before another collection sound may play. PlayCollectionSound raises it and
		/// Update counts it down to zero.
		/// </summary>
		private float _collectionSoundCooldown;

		public void SetPowerUpIcon(PowerUpType powerUpType)
		{
			powerUpIcon.sprite = powerUpDescriptionConfig.GetDescriptionForType(powerUpType).icon;
		}

		public void SetProgress(float progress)
		{
			progressBarFill.fillAmount = progress;
		}

		protected void Update()
		{
			if (_collectionSoundCooldown > 0)
			{
				// Unscaled time keeps this countdown independent of Time.timeScale, while the
				// flight below uses scaled time.
				_collectionSoundCooldown -= Time.unscaledDeltaTime;

				if (_collectionSoundCooldown < 0)
				{
					_collectionSoundCooldown = 0;
				}
			}
		}

		public Coroutine StartCollectBubbleAnimation(CollectionEffectVo collectionEffectVo)
		{
			return StartCoroutine(CollectAnimationRoutine<BubbleCollectionEffectBehaviour>(collectionEffectVo, bubbleCollectionEffectPool));
		}

		public Coroutine StartCollectShardAnimation(CollectionEffectVo collectionEffectVo)
		{
			return StartCoroutine(CollectAnimationRoutine<ShardCollectionEffectBehaviour>(collectionEffectVo, shardCollectionEffectPool));
		}

		/// <summary>
		/// Shared by both start methods; the pool passed in decides which effect type is spawned
		/// and where it is returned.
		/// </summary>
		IEnumerator CollectAnimationRoutine<T>(CollectionEffectVo collectionEffectVo, BehaviourPool<T> effectPool) where T : BaseCollectionEffectBehaviour
		{
			T collectionEffectBehaviour = effectPool.Spawn();

			collectionEffectBehaviour.transform.position = collectionEffectVo.position;
			collectionEffectBehaviour.transform.rotation = collectionEffectVo.rotation;
			collectionEffectBehaviour.rigidbody.angularVelocity = Vector3.up * 5;
			collectionEffectBehaviour.rigidbody.velocity = collectionEffectVo.velocity;

			yield return new WaitForSeconds(collectionEffectBehaviour.waitDurationBeforeFlyToGauge);

			PlayCollectionSound();

			// A kinematic body lets the manual position and rotation updates below run without
			// physics moving it as well.
			collectionEffectBehaviour.rigidbody.isKinematic = true;

			float flyTime = Random.Range(collectionEffectBehaviour.flyDurationMin, collectionEffectBehaviour.flyDurationMax);

			Vector3 initialPosition = collectionEffectBehaviour.transform.position;
			Quaternion initialRotation = collectionEffectBehaviour.transform.rotation;
			// The destination is read once, so the effect flies to where the target was at this
			// moment.
			Vector3 finalPosition = flyingCollectionEffectDestination.transform.position;
			Quaternion finalRotation = flyingCollectionEffectDestination.transform.rotation;

			float flyTimer = 0;
			float finalWaitDuration = 0;

			// The loop first flies until flyTimer reaches flyTime, then holds at the destination
			// until finalWaitDuration reaches waitDurationAfterFlyToGauge. If that wait is zero or
			// less, the loop never runs and the effect is despawned where physics left it.
			while (finalWaitDuration < collectionEffectBehaviour.waitDurationAfterFlyToGauge)
			{
				if (flyTimer < flyTime)
				{
					// For example, with flyTimer 0.25 and flyTime 0.5 this is 0.5, and the curve
					// maps it to the lerp factor.
					float flyCompletion = flyTimer / flyTime;
					float transition = collectionEffectBehaviour.trailAnimationCurve.Evaluate(flyCompletion);

					collectionEffectBehaviour.transform.position = Vector3.Lerp(initialPosition, finalPosition, transition);
					collectionEffectBehaviour.transform.rotation = Quaternion.Slerp(initialRotation, finalRotation, transition);

					// A multiplier of 2 makes a 0.5 s flight take about 0.25 s of game time.
					flyTimer += Time.deltaTime * collectionEffectBehaviour.flyAnimationMultiplier;
				}
				else
				{
					collectionEffectBehaviour.transform.position = finalPosition;
					collectionEffectBehaviour.transform.rotation = finalRotation;

					finalWaitDuration += Time.deltaTime;
				}

				yield return null;
			}

			effectPool.Despawn(collectionEffectBehaviour);
		}

		void PlayCollectionSound()
		{
			// When several effects finish waiting in the same frame, the first plays and the rest
			// skip because the cooldown is now above zero.
			if (_collectionSoundCooldown <= 0)
			{
				AudioEngine.Instance.PlaySFX(Sounds.Gameplay.ImprovedLevelBottomUI.COLLECT_COLLECTIBLE, pitch: Random.Range(1.0f, 1.3f), volume: 0.2f);

				_collectionSoundCooldown += 0.03f;
			}
		}
	}
}
