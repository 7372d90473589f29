/*
 * Abstraction that supplies a random float through RandomValue.
 */
namespace fenlevio.application
{
    using UnityEngine;
    using Alsanor;
    using Alsanor.Foundation;
    using Alsanor.Signals;

    public interface IRandomProvider
    {
        float RandomValue();
    }
}
