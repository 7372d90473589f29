/*
 * Bomb launch: waits for the pre-explosion, explodes the nodes in range, then waits for the
 * explosion animation. The reason is BombRush when the bomb belongs to a bomb rush, otherwise
 * BombPowerUp.
 */
using System.Collections;

namespace fenlevio.gameplay.Launch {
	public class LaunchBombPowerUpCommand: BaseLaunchPowerUpCommand {
		protected override IEnumerator LaunchRoutine() {
			yield return _powerUpsEngine.BombSubEngine.PlayPreExplosion(PowerUpData.BombPowerUpData);
            ExplodeAllTheThingsInRange();
			yield return _powerUpsEngine.BombSubEngine.PlayExplosion(PowerUpData.BombPowerUpData);
		}

		protected override GridNodesExplosionReason GetExplosionReason() {
			return PowerUpData.BombPowerUpData.isPartOfBombRush
				? GridNodesExplosionReason.BombRush
				: GridNodesExplosionReason.BombPowerUp;
		}
	}
}
