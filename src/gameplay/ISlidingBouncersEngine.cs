/*
 * Contract for sliding bouncers: creation, destruction, and an explosion force applied to bouncers
 * inside a circular area.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface ISlidingBouncersEngine : IBaseEngine
    {
        void CreateBouncer (SlidingBouncersEngine.CreateBouncerVO bouncer);
        void DestroyBouncer (SlidingBouncerData bouncerData);
        void AddExplosionForceInArea (CircularAreaVO area, float forceMagnitude);
    }
}
