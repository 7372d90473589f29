/*
 * Engine contract for spiked bouncers: creating and removing them by their data, on-screen checks
 * against a top Y, collision handling and returning to bouncer form. Three signals report bounce
 * collisions, spiked collisions with a grid node, and collisions with lifting balloons.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface ISpikedBouncersEngine : IBaseEngine, IInjectable
    {
        void CreateSpikedBouncer(SpikedBouncerData data, Vector2 position);
        void RemoveSpikedBouncer(SpikedBouncerData data);
        bool IsObjectOnScreen(SpikedBouncerData data, float screenTopY);
        void BouncerCollision(SpikedBouncerData data);
        void TryReturnToBouncer(SpikedBouncerData data);

        Signal<SpikedBouncerData> SpikedBouncerBouncedCollisionSignal { get; }
        Signal<GridNodeData, SpikedBouncerData> SpikedBouncerSpikedCollisionSignal { get; }
        Signal<LiftingBalloonData> SpikedBouncerBalloonCollisionSignal { get; }
    }
}
