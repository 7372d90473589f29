/*
 * Firecracker launch: waits until its launch ends in a collision, explodes everything in range of
 * where it now is, then waits for the explosion animation.
 */
using System.Collections;

namespace fenlevio.gameplay.Launch {
	public class LaunchFirecrackerPowerUpCommand: BaseLaunchPowerUpCommand {
		protected override IEnumerator LaunchRoutine() {
			yield return _powerUpsEngine.FirecrackerSubEngine.PlayLaunchUntilCollision(PowerUpData.FirecrackerPowerUpData);
            ExplodeAllTheThingsInRange();
			yield return _powerUpsEngine.FirecrackerSubEngine.PlayExplosion(PowerUpData.FirecrackerPowerUpData);
		}

		protected override GridNodesExplosionReason GetExplosionReason() {
			return GridNodesExplosionReason.FirecreackerPowerUp;
		}
	}
}
