/*
 * A logic node with info text, receiver ids and an optional sender id, serialized after the base
 * data in that order.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LogicNodeConfig : BaseLogicConfig
	{
		public string infoText;
		/// <summary>
		/// Unlike the other lists here, receiverRefs has no initializer and stays null until it is
		/// assigned or deserialized.
		/// </summary>
		public List<int> receiverRefs;
		public int senderRef = -1;

		public LogicNodeConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			// BinaryWriter.Write(string) prefixes the text with its length, which ReadString
			// matches.
			writer.Write(infoText);

			SerializeIntListBytes(writer, receiverRefs);

			writer.Write(senderRef);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			infoText = reader.ReadString();

			receiverRefs = DeserializeIntListBytes(reader);

			senderRef = reader.ReadInt32();
		}

		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			if (senderRef >= 0)
			{
				senderRef = (senderRef + idOffset);
			}

			for (int i = 0; i < receiverRefs.Count; i++)
			{
				receiverRefs[i] = (receiverRefs[i] + idOffset);
			}
		}
	}
}
