/*
 * Arrow launch: its routine waits on the arrow sub-engine's launch playback, and the explosions it
 * causes are tagged ArrowPowerUp.
 */
using System.Collections;

namespace fenlevio.gameplay {
    public class LaunchArrowPowerUpCommand : BaseLaunchPowerUpCommand {
        protected override IEnumerator LaunchRoutine() {
            yield return _powerUpsEngine.ArrowSubEngine.PlayLaunch(PowerUpData.ArrowPowerUpData);
        }

        protected override GridNodesExplosionReason GetExplosionReason() {
            return GridNodesExplosionReason.ArrowPowerUp;
        }
    }
}
