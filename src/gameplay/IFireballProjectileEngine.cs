/*
 * Fireball projectile launched from a position and angle; it reports the explosion position and
 * the grid nodes, lifting balloons and breakable bouncers it touches through signals.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFireballProjectileEngine : IBaseEngine, IInjectable
    {
        void LaunchFireball(Vector2 startPosition, float angle);

        Signal<Vector2> FireballIsExploding { get; }
        
        Signal<GridNodeData> FireballTouchedGridNode { get; }

        Signal<LiftingBalloonData> FireballTouchedLiftingBalloon { get; }
        
        Signal<BreakableBouncerData> FireballTouchedBreakableBouncer { get; }
    }
}
