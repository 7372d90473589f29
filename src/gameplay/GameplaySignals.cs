/*
 * Holds five parameterless gameplay signals, each created with the instance and never reassigned
 * because the fields are readonly.
 */
using Alsanor.Signals;

#pragma warning disable 1591

namespace fenlevio.gameplay
{
    public class GameplaySignals : IInjectable
    {
        public readonly Signal gameplayStateChangedSignal = new Signal();
        public readonly Signal objectiveStateChangedSignal = new Signal();
        public readonly Signal gameplayEnginesLoadedSignal = new Signal();
        public readonly Signal ShotBubbleFinishedSignal = new Signal();
        public readonly Signal DelayedShotBubbleFinishedSignal = new Signal();
    }
}
