/*
 * AND gate for logic lines: it listens to every input receiver and fires its sender once, the
 * first time all of them report having been triggered. Each input trigger rechecks all receivers,
 * and once the node has fired it ignores any further input.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class LogicNodeBlock
    {
        private List<LogicReceiver> _inReceivers;
        private LogicSender _sender;
        private bool _wasTriggered;

        public void Setup(LogicNodeConfig config, LogicLineDeserializer deserializer)
        {
            _inReceivers = new List<LogicReceiver>();
            foreach (var lineRef in config.receiverRefs)
            {
                LogicReceiver receiver = deserializer.ResolveReceiverLines(lineRef);
                receiver.onTriggered.AddListener(LineWasTriggered);
                _inReceivers.Add(receiver);
            }
            _sender = deserializer.ResolveSenderLines(config.senderRef);
        }

        private void LineWasTriggered()
        {
            CheckIfTriggered();
        }

        private void CheckIfTriggered()
        {
            // One-shot guard, so later triggers never fire the sender again.
            if (_wasTriggered)
                return;
            // With no receivers this would stay true, but no input then exists to call this check,
            // so such a node never fires.
            bool allTriggered = true;
            foreach (var receiver in _inReceivers)
            {
                // Stops at the first receiver not yet triggered; with inputs A and B, triggering
                // only A does nothing.
                if (!receiver.WasTriggered())
                {
                    allTriggered = false;
                    break;
                }
            }
            if (allTriggered)
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            _wasTriggered = true;
            _sender.Trigger();
        }
    }
}
