/*
 * Passes firecracker actions to the FirecrackerBehaviour found through the power-up's
 * PowerUpBehaviour. Launch and explosion return the behaviour's Coroutine so the launch command
 * can wait on each in turn. Expiring is a plain synchronous call.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.Firecracker {
	public class FirecrackerPowerUpSubEngine: BaseEngine, IFirecrackerPowerUpSubEngine {
		public Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData) {
			FirecrackerBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
			return behaviour.PlayLaunchUntilCollision();
		}

		public Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData) {
			FirecrackerBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
			return behaviour.PlayExplosion();
		}

		public void ExpireFirecracker(FirecrackerPowerUpData firecrackerPowerUpData) {
			FirecrackerBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
			behaviour.Expire();
		}
	}
}
