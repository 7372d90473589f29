/*
 * A gate over a logic sender: Trigger forwards only while active and then closes, and a receiver
 * line can reopen it.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class LogicTriggerBlock {
		private LogicSender _sender;
		private LogicReceiver _receiver;

		public LogicTriggerType TriggerType { get; private set; }
		public bool IsActive { get; private set; }

		public void Setup(LogicTriggerConfig config, LogicLineDeserializer deserializer) {

			TriggerType = config.triggerType;

			// Only the two level-start types begin open; the others wait for the receiver.
			IsActive = TriggerType == LogicTriggerType.LevelStart || TriggerType == LogicTriggerType.LateLevelStart;

			_sender = deserializer.ResolveSenderLines(config.senderRef);

			// A negative ref means there is no receiver, so a trigger that starts closed never
			// opens.
			if (config.receiverRef >= 0) {
				_receiver = deserializer.ResolveReceiverLines(config.receiverRef);
				_receiver.onTriggered.AddListener(HandleReceiverTriggered);
			}
		}

		public void Trigger() {

			if (!IsActive) {
				return;
			}

			_sender.Trigger();

			IsActive = false;
		}

		private void HandleReceiverTriggered() {
			IsActive = true;
		}
	}
}
