/*
 * Runs the jumping bomb launch as a coroutine: the launch animation plays until collision, the
 * grid in range is exploded, and only then does the explosion animation play.
 */
using System.Collections;
using fenlevio.application;

namespace fenlevio.gameplay
{
  public class LaunchJumpingBombPowerUpCommand : BaseLaunchPowerUpCommand
  {
    protected override IEnumerator LaunchRoutine()
    {
      yield return _powerUpsEngine.JumpingBombSubEngine.PlayLaunchUntilCollision(PowerUpData.JumpingBombPowerUpData);
      ExplodeAllTheThingsInRange();
      yield return _powerUpsEngine.JumpingBombSubEngine.PlayExplosion(PowerUpData.JumpingBombPowerUpData);
    }

    protected override GridNodesExplosionReason GetExplosionReason ()
    {
      return GridNodesExplosionReason.JumpingBombPowerUp;
    }
  }
}
