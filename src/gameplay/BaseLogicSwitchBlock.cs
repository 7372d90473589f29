/*
 * Turns two logic receiver lines into a one-shot on/off switch, and subclasses supply the actual
 * on and off actions. SetupSwitchBase must run first, because it resolves the receivers and
 * subscribes to them. Each side reacts at most once, and the off action only ever runs after the
 * on action has run.
 */
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay
{
    public abstract class BaseLogicSwitchBlock
    {
        bool            _wasOnTriggered;
        bool            _wasOffTriggered;
        /// <summary>
        /// Stays -1 until off fires, then holds that step's Time.fixedTime for an exact comparison
        /// in HandleOn.
        /// </summary>
        float           _fixedTimeFirstOffWasTriggered = -1;
        LogicReceiver   _on;
        LogicReceiver   _off;

        protected abstract void HandleOnInternal();
        protected abstract void HandleOffInternal();

        protected void SetupSwitchBase(BaseLogicSwitchConfig config, LogicLineDeserializer deserializer)
        {
            _on = deserializer.ResolveReceiverLines(config.switchOnRef);
            _off = deserializer.ResolveReceiverLines(config.switchOffRef);
            _on.onTriggered.AddListener(HandleOn);
            _off.onTriggered.AddListener(HandleOff);
        }

        private void HandleOn()
        {
            // On is accepted only if off has not fired, or fired in this same physics step. For
            // example, off at fixedTime 2.0 followed by on at 2.0 still switches on, but on at
            // 2.02 is ignored for good.
            if (!_wasOnTriggered && (!_wasOffTriggered || _fixedTimeFirstOffWasTriggered.Equals(Time.fixedTime)))
            {
                _wasOnTriggered = true;
                HandleOnInternal();

                // Off already arrived earlier in this step, so it is replayed straight after on.
                if (_wasOffTriggered)
                    HandleOffInternal();
            }
        }

        private void HandleOff()
        {
            if (!_wasOffTriggered)
            {
                _wasOffTriggered = true;
                // If on has not fired yet, nothing runs now; a later on within this step will
                // replay off.
                _fixedTimeFirstOffWasTriggered = Time.fixedTime;

                if (_wasOnTriggered)
                    HandleOffInternal();
            }
        }
    }
}
