/*
 * Jumping bomb launch: waits until its launch ends in a collision, explodes nodes and bouncers in
 * range of that spot, then waits for the explosion animation.
 */
using System.Collections;

namespace fenlevio.gameplay.Launch {
	public class LaunchJumpingBombPowerUpCommand: BaseLaunchPowerUpCommand {
		protected override IEnumerator LaunchRoutine() {
			yield return _powerUpsEngine.JumpingBombSubEngine.PlayLaunchUntilCollision(PowerUpData.JumpingBombPowerUpData);
            ExplodeAllTheThingsInRange();
			yield return _powerUpsEngine.JumpingBombSubEngine.PlayExplosion(PowerUpData.JumpingBombPowerUpData);
		}

		protected override GridNodesExplosionReason GetExplosionReason() {
			return GridNodesExplosionReason.JumpingBombPowerUp;
		}
	}
}
