/*
 * Jumping bomb power-up: a launch coroutine until collision, an explosion coroutine and an expiry
 * call, the same shape as IFirecrackerPowerUpSubEngine.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IJumpingBombPowerUpSubEngine : IBaseEngine, IInjectable
    {
        Coroutine PlayLaunchUntilCollision(JumpingBombPowerUpData jumpingBombPowerUpData);
        Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData);
        void ExpireJumpingBomb(JumpingBombPowerUpData jumpingBombPowerUpData);
    }
}
