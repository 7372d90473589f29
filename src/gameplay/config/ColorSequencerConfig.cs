/*
 * Describes a color sequence plus grid-group references. They are serialized after the base
 * referencing data as a byte-counted color list, a cannon-rule flag and a byte-counted list of
 * Int32 group ids. OffsetId shifts those ids together with the base ids.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class ColorSequencerConfig : BaseReferencingConfig
	{
		public ColorGroup[] sequence = new ColorGroup[0];
		public bool useCannonRule;
		public List<int> gridGroupRefs = new List<int>();

		public ColorSequencerConfig()
		{
		}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			// Counts are stored as single bytes, so the layout carries 0 to 255 entries per list.
			writer.Write((byte) sequence.Length);

			for (int i = 0; i < sequence.Length; i++)
			{
				writer.Write((byte) sequence[i]);
			}

			writer.Write(useCannonRule);

			writer.Write((byte) gridGroupRefs.Count);

			for (int i = 0; i < gridGroupRefs.Count; i++)
			{
				writer.Write(gridGroupRefs[i]);
			}
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			byte sequenceLength = reader.ReadByte();
			sequence = new ColorGroup[sequenceLength];

			for (int i = 0; i < sequenceLength; i++)
			{
				sequence[i] = (ColorGroup) reader.ReadByte();
			}

			useCannonRule = reader.ReadBoolean();

			byte bubbleRefCount = reader.ReadByte();
			gridGroupRefs = new List<int>(bubbleRefCount);

			for (int i = 0; i < bubbleRefCount; i++)
			{
				gridGroupRefs.Add(reader.ReadInt32());
			}
		}

		/// <summary>
		/// Every grid-group ref is shifted with no sign check; for example 4 with offset 10 becomes
		/// 14.
		/// </summary>
		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			for (int i = 0; i < gridGroupRefs.Count; i++)
			{
				gridGroupRefs[i] = (gridGroupRefs[i] + idOffset);
			}
		}
	}
}
