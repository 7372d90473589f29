/*
 * Builds the level's logic lines from sender and receiver configs, one line per sender-to-receiver
 * reference, indexed by both ids. Blocks later resolve ids into LogicSender and LogicReceiver
 * objects that share these same line lists.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class LogicLineDeserializer
    {
        private readonly Dictionary<int, List<LogicLine>> linesBySenderId = new Dictionary<int, List<LogicLine>>();
        private readonly Dictionary<int, List<LogicLine>> linesByReceiverId = new Dictionary<int, List<LogicLine>>();
        private readonly List<LogicLine> logicLines = new List<LogicLine>();

        public LogicLineDeserializer(ILevelConfigByteDeserializer levelConfig)
        {
            IEnumerable<LogicConnectionSenderConfig> senders = levelConfig.DeserializeElements<LogicConnectionSenderConfig>();
            IEnumerable<LogicConnectionReceiverConfig> receivers = levelConfig.DeserializeElements<LogicConnectionReceiverConfig>();
            // Receivers are registered first so the sender loop can append to their lists; a
            // receiverRef with no matching receiver throws KeyNotFoundException.
            foreach (LogicConnectionReceiverConfig receiver in receivers)
            {
                linesByReceiverId[receiver.id] = new List<LogicLine>();
            }
            foreach (LogicConnectionSenderConfig sender in senders)
            {
                // A repeated sender id replaces its list, dropping earlier lines from this index
                // while they stay in LogicLines and the receiver lists.
                linesBySenderId[sender.id] = new List<LogicLine>();
                foreach (int receiverId in sender.receiverRefs)
                {
                    LogicLine line = new LogicLine();
                    logicLines.Add(line);
                    linesBySenderId[sender.id].Add(line);
                    linesByReceiverId[receiverId].Add(line);
                }
            }
        }

        public List<LogicLine> LogicLines { get { return logicLines; } }

        public LogicSender ResolveSenderLines(int senderId)
        {
            return new LogicSender(linesBySenderId[senderId]);
        }

        /// <summary>
        /// Each call builds a new receiver that adds its own listeners to the shared lines; an
        /// unknown id throws KeyNotFoundException.
        /// </summary>
        public LogicReceiver ResolveReceiverLines(int receiverId)
        {
            return new LogicReceiver(linesByReceiverId[receiverId]);
        }
    }
}
