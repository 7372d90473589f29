/*
 * Contract for simple bouncers: creation from a SimpleBouncersEngine value object, destruction and
 * a position query.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public interface ISimpleBouncersEngine : IBaseEngine
    {
        void CreateBouncer (SimpleBouncersEngine.CreateBouncerVO bouncer);
        void DestroyBouncer (SimpleBouncerData bouncerData);
        Vector3 GetBouncerPosition (SimpleBouncerData bouncerData);
    }
}
