/*
 * Engine contract for pigeon drones placed from a list of level node bounds; the same list type
 * feeds both setup and later position updates, which can be animated.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    public interface IPigeonDroneEngine : IBaseEngine, IInjectable
    {
        void SetupPigeonDrones(List<Bounds> levelNodeBounds);
        void UpdatePigeonDronePositions(List<Bounds> levelNodeBounds, bool isAnimated);
        void FlyPigeonDronesOffTheMap();
        void DeactivatePigeonDrones();
    }
}
