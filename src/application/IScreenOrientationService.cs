/*
 * Injectable service exposing the screen's aspect ratio and a signal for when it turns.
 */
using Alsanor.Signals;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IScreenOrientationService : IInjectable
    {
        Signal ScreenTurnedSignal { get; }

        float AspectRatio { get; }
    }
}
