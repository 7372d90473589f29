/*
 * Turns a set of inbound logic lines into a single event: the first line to fire dispatches
 * onTriggered, and later lines are ignored because _wasTriggered is already set.
 */
using System.Collections.Generic;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class LogicReceiver
    {
        private List<LogicLine> _inboundLines;
        private bool _wasTriggered;

        public Signal onTriggered = new Signal();

        public LogicReceiver(List<LogicLine> inboundLines)
        {
            _inboundLines = inboundLines;
            foreach (LogicLine line in _inboundLines)
            {
                line.onTriggered.AddListener(LineWasTriggered);
            }
        }

        public bool WasTriggered()
        {
            return _wasTriggered;
        }

        public bool IsEmpty()
        {
            return _inboundLines.Count == 0;
        }

        /// <summary>
        /// A receiver with no inbound lines can never fire from a line, so callers use this to
        /// trigger it directly.
        /// </summary>
        public void TriggerIfEmpty()
        {
            if (IsEmpty())
            {
                Trigger();
            }
        }

        private void LineWasTriggered()
        {
            if (!_wasTriggered)
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            _wasTriggered = true;
            onTriggered.Dispatch();
        }
    }
}
