/*
 * Links an optional sender to a list of torch ids. They are serialized after the base logic data
 * as an Int32 sender ref followed by an int list.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LitFireLogicConfig : BaseLogicConfig
	{
		public int senderRef = -1;
		public List<int> torchRefs = new List<int>();

		public LitFireLogicConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write(senderRef);

			SerializeIntListBytes(writer, torchRefs);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			senderRef = reader.ReadInt32();

			torchRefs = DeserializeIntListBytes(reader);
		}

		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			// -1 means no sender and is kept as is; torch refs are shifted with no sign check.
			if (senderRef >= 0)
			{
				senderRef = (senderRef + idOffset);
			}

			for (int i = 0; i < torchRefs.Count; i++)
			{
				torchRefs[i] = (torchRefs[i] + idOffset);
			}
		}
	}
}
