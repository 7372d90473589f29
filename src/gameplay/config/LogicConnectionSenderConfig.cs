/*
 * A named logic sender that keeps the ids of its receivers, stored after the base logic data
 * through the shared int-list helpers.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class LogicConnectionSenderConfig : BaseLogicConfig
	{
		public string name;
		public List<int> receiverRefs = new List<int>();

		public LogicConnectionSenderConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			SerializeIntListBytes(writer, receiverRefs);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			receiverRefs = DeserializeIntListBytes(reader);
		}

		/// <summary>
		/// Every receiver ref is shifted; for example 7 with offset 50 becomes 57.
		/// </summary>
		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			for (int i = 0; i < receiverRefs.Count; i++)
			{
				receiverRefs[i] = (receiverRefs[i] + idOffset);
			}
		}
	}
}
