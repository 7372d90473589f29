/*
 * Stores only the id and reference id and does not call the base. Each is written as a 16-bit
 * short, so values must lie between -32768 and 32767 to round-trip.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class FlyingBubbleConfig : BaseReferencingConfig
	{
		public FlyingBubbleConfig()
		{
		}

		public override void SerializeBytes(BinaryWriter writer)
		{
			writer.Write((short) id);
			writer.Write((short) referenceId);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			id = reader.ReadInt16();
			referenceId = reader.ReadInt16();
		}
	}
}
