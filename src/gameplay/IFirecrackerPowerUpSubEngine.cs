/*
 * Firecracker power-up: a launch coroutine that runs until collision, an explosion coroutine, and
 * an expiry call, all three keyed by one FirecrackerPowerUpData.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFirecrackerPowerUpSubEngine : IBaseEngine, IInjectable
    {
        Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData);
        Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData);
        void ExpireFirecracker(FirecrackerPowerUpData firecrackerPowerUpData);
    }
}
