/*
 * Expires each firecracker or jumping-bomb power-up in the given list through its matching
 * sub-engine, and passes over every other kind.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class ExpirePowerUpsCommand : BaseNoAllocCommand {
        [Inject] protected IPowerUpsEngine _powerUpsEngine;

        public void Execute(List<PowerUpData> powerUps) {
            for (int i = 0; i < powerUps.Count; i++) {
                var powerUp = powerUps[i];
                // Firecracker data is checked first, so an entry holding both kinds is expired
                // only as a firecracker.
                if (powerUp.FirecrackerPowerUpData != null) {
                    _powerUpsEngine.FirecrackerSubEngine.ExpireFirecracker(powerUp.FirecrackerPowerUpData);
                } else if (powerUp.JumpingBombPowerUpData != null) {
                    _powerUpsEngine.JumpingBombSubEngine.ExpireJumpingBomb(powerUp.JumpingBombPowerUpData);
                }
            }
        }
    }
}
