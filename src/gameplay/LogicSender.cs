/*
 * Fires all outbound lines of one sender in list order; lines already triggered or disabled do not
 * dispatch again.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class LogicSender
    {
        private List<LogicLine> _outboundLines;

        public LogicSender(List<LogicLine> outboundLines)
        {
            _outboundLines = outboundLines;
        }

        public void Trigger()
        {
            foreach (LogicLine outboundLine in _outboundLines)
            {
                outboundLine.Trigger();
            }
        }
    }
}
