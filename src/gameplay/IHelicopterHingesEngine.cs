/*
 * Helicopter hinge engine: create and destroy hinges, read a hinge position, set the level height,
 * and release a helicopter toward a height as a coroutine; unlike IHingesEngine it extends neither
 * IBaseEngine nor IInjectable.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public interface IHelicopterHingesEngine
    {
        void Create(HingeData hinge);

        void Destroy(HingeData hinge);

        Vector2 GetHingePosition(HingeData hingeData);

        void SetLevelHeight(float levelHeight);

        Coroutine ReleaseHelicopter(HingeData hingeData, float toHeight);
    }
}
