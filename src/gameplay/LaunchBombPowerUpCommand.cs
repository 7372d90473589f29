/*
 * Bomb launch: plays the pre-explosion, explodes everything in range, then plays the explosion.
 * The explosion reason depends on whether the bomb belongs to a bomb rush.
 */
using System.Collections;

namespace fenlevio.gameplay {
    public class LaunchBombPowerUpCommand : BaseLaunchPowerUpCommand {
        protected override IEnumerator LaunchRoutine() {
            yield return _powerUpsEngine.BombSubEngine.PlayPreExplosion(PowerUpData.BombPowerUpData);
            ExplodeAllTheThingsInRange();
            yield return _powerUpsEngine.BombSubEngine.PlayExplosion(PowerUpData.BombPowerUpData);
        }

        protected override GridNodesExplosionReason GetExplosionReason() {
            return PowerUpData.BombPowerUpData.isPartOfBombRush ? GridNodesExplosionReason.BombRushBoost : GridNodesExplosionReason.BombPowerUp;
        }
    }
}
