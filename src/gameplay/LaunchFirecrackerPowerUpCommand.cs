/*
 * Runs the firecracker launch as a coroutine: the launch animation plays until collision, the grid
 * in range is exploded, and only then does the explosion animation play.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class LaunchFirecrackerPowerUpCommand : BaseLaunchPowerUpCommand
  {
    protected override IEnumerator LaunchRoutine()
    {
      yield return _powerUpsEngine.FirecrackerSubEngine.PlayLaunchUntilCollision(PowerUpData.FirecrackerPowerUpData);
      ExplodeAllTheThingsInRange();
      yield return _powerUpsEngine.FirecrackerSubEngine.PlayExplosion(PowerUpData.FirecrackerPowerUpData);
    }

    protected override GridNodesExplosionReason GetExplosionReason ()
    {
      return GridNodesExplosionReason.FirecreackerPowerUp;
    }
  }
}
