/*
 * Sends a funnel-tracking step when its logic receiver fires, using the step and receiver id from
 * its config.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class TrackFunnelLogicBlock
    {
        [Inject]
        protected CommandFactory _commandFactory;

        private FunnelStep _funnelStep;
        private LogicReceiver _receiver;

        public void Setup(TrackFunnelLogicConfig config, LogicLineDeserializer deserializer)
        {
            _funnelStep = config.funnelStep;
            _receiver = deserializer.ResolveReceiverLines(config.receiverRef);
            // Setup must run before the receiver fires; the step is tracked each time onTriggered
            // dispatches.
            _receiver.onTriggered.AddListener(HandleReceiverTriggered);
        }

        private void HandleReceiverTriggered()
        {
            _commandFactory.Get<TrackFunnelCommand>().Execute(_funnelStep);
        }
    }
}
