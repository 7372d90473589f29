/*
 * Arrow power-up engine: it launches as a coroutine, advances rotation per data object, and
 * reports what the arrow touches through signals for grid nodes, lifting balloons and breakable
 * bouncers, the same three kinds IFireballProjectileEngine reports.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IArrowPowerUpSubEngine : IBaseEngine, IInjectable
    {
        Coroutine PlayLaunch(ArrowPowerUpData arrowPowerUpData);
        void AdvancePowerUpRotation(ArrowPowerUpData arrowPowerUpData);
        Signal<GridNodeData> ArrowTouchedGridNode { get; }
        Signal<LiftingBalloonData> ArrowTouchedLiftingBalloon { get; }   
        Signal<BreakableBouncerData> ArrowTouchedBreakableBouncer { get; }   
    }
}
