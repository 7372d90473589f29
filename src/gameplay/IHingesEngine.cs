/*
 * Hinge engine: create and destroy hinges, read a hinge position, and run throw and drop
 * coroutines, where a throw goes from an origin point to a target bubble.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IHingesEngine : IBaseEngine, IInjectable
    {
        void Create(HingeData hinge);

        void Destroy(HingeData hinge);

        Vector2 GetHingePosition(HingeData hingeData);

        Coroutine StartThrowHinge(Vector2 origin, BubbleData target);

        Coroutine StartDropHinge(HingeData hingeData);
    }
}
