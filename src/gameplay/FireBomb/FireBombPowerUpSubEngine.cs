/*
 * Drives the fire bomb's visuals: its activation animation and the pooled burning effects placed
 * on bubbles. Adding an effect spawns one from the pool, parents it to the bubble, links it to its
 * FireBombBurningEffectData and starts its burn-in animation without waiting. Removing looks the
 * effect up through that same data link, so it must follow an add for the same data.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.FireBomb {
	public class FireBombPowerUpSubEngine: BaseEngine, IFireBombPowerUpSubEngine {
		public BurningEffectPool burningEffectPool;

		public Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData) {
			FireBombBehaviour fireBombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(fireBombPowerUpData.PowerUpData).FireBombBehaviour;
			return fireBombBehaviour.PlayActivation();
		}

		public void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin) {
			BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(effectData.bubbleData);
			FireBombBurningEffectBehaviour burningEffect = burningEffectPool.Spawn(bubbleBehaviour.transform);
			// Zeroing the local position centres the effect on its new parent bubble.
			burningEffect.transform.localPosition = Vector3.zero;
			AttachBehaviourToData<FireBombBurningEffectBehaviour, FireBombBurningEffectData>(effectData, burningEffect);
			StartCoroutine(StartBurnEffectRoutine(burningEffect, burnOrigin));
		}

		public void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData) {
			FireBombBurningEffectBehaviour behaviour = GetBehaviourFromData<FireBombBurningEffectBehaviour>(effectData);
			StartCoroutine(StopBurnEffectRoutine(behaviour));
		}

		private static IEnumerator StartBurnEffectRoutine(FireBombBurningEffectBehaviour effect, Vector2 burnOrigin) {
			yield return effect.StartBurnEffect(burnOrigin);
		}

		private IEnumerator StopBurnEffectRoutine(FireBombBurningEffectBehaviour effect) {
			// The effect is reparented under this engine before it stops, so during the stop
			// animation it no longer sits under the bubble's transform and is not destroyed with
			// it.
			effect.transform.SetParent(transform);
			yield return effect.StopBurnEffect();
			// The data is unlinked only after the stop animation finishes, and then the effect
			// goes back to the pool.
			DetachDataBehaviour<FireBombBurningEffectData, FireBombBurningEffectBehaviour>(effect.data);
			burningEffectPool.Despawn(effect);
		}
	}
}
