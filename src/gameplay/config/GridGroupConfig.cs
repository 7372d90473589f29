/*
 * Holds a grid group's two optional sender ids and its lists of bubble and collectible ids. These
 * are serialized after the base logic data in that order. OffsetId moves all of these ids by the
 * same amount.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class GridGroupConfig : BaseLogicConfig
	{
		public string name;
		/// <summary>
		/// -1 marks an unset sender; OffsetId leaves negative values alone so the marker survives.
		/// </summary>
		public int onDestroyedAllSenderId = -1;
		public int onDestroyedAnySenderId = -1;
		public List<int> bubbleIds = new List<int>();
		public List<int> collectibleIds = new List<int>();

		public GridGroupConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write(onDestroyedAllSenderId);
			writer.Write(onDestroyedAnySenderId);

			SerializeIntListBytes(writer, bubbleIds);
			SerializeIntListBytes(writer, collectibleIds);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			onDestroyedAllSenderId = reader.ReadInt32();
			onDestroyedAnySenderId = reader.ReadInt32();

			bubbleIds = DeserializeIntListBytes(reader);
			collectibleIds = DeserializeIntListBytes(reader);
		}

		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			// Example with offset 100: a sender id of 3 becomes 103, while -1 stays -1.
			if (onDestroyedAllSenderId >= 0)
			{
				onDestroyedAllSenderId = (onDestroyedAllSenderId + idOffset);
			}

			if (onDestroyedAnySenderId >= 0)
			{
				onDestroyedAnySenderId = (onDestroyedAnySenderId + idOffset);
			}

			// Bubble and collectible ids are shifted with no sign check.
			for (int i = 0; i < bubbleIds.Count; i++)
			{
				bubbleIds[i] = (bubbleIds[i] + idOffset);
			}

			for (int i = 0; i < collectibleIds.Count; i++)
			{
				collectibleIds[i] = (collectibleIds[i] + idOffset);
			}
		}
	}
}
