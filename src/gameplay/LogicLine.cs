/*
 * One-shot connection between a logic sender and a receiver: the first trigger sets the flag and
 * dispatches onTriggered, and a disabled line ignores triggers entirely.
 */
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class LogicLine
    {
        private bool _isTriggered;
        private bool _isDisabled;
        public Signal onTriggered = new Signal();

        public void Trigger()
        {
            if (_isDisabled)
            {
                return;
            }
            bool wasTriggeredBeforeChange = _isTriggered;
            _isTriggered = true;
            if (!wasTriggeredBeforeChange)
            {
                onTriggered.Dispatch();
            }
        }

        public bool IsTriggered()
        {
            return _isTriggered;
        }

        public void Disable()
        {
            _isDisabled = true;
        }
    }
}
