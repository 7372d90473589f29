/*
 * A trigger of a given type linking an optional sender and receiver. It is written after the base
 * data as a 16-bit type and two Int32 refs.
 */
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LogicTriggerConfig : BaseLogicConfig
	{
		public LogicTriggerType triggerType;
		public int senderRef = -1;
		public int receiverRef = -1;

		public LogicTriggerConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write((short) triggerType);
			writer.Write(senderRef);
			writer.Write(receiverRef);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			triggerType = (LogicTriggerType) reader.ReadInt16();
			senderRef = reader.ReadInt32();
			receiverRef = reader.ReadInt32();
		}

		/// <summary>
		/// Refs of -1 mean unset and stay -1; for example, with offset 10 a sender of 2 becomes 12.
		/// </summary>
		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			if (senderRef >= 0)
			{
				senderRef = (senderRef + idOffset);
			}

			if (receiverRef >= 0)
			{
				receiverRef = (receiverRef + idOffset);
			}
		}
	}
}
