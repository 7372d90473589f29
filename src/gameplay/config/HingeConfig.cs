/*
 * Holds a hinge type and a golden flag, written as a signed byte and a bool, so negative enum
 * values round-trip. The type defaults to None.
 */
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class HingeConfig
    {
		public HingeType type = HingeType.None;
		public bool isGolden;

		public HingeConfig() {}

		public void SerializeBytes(BinaryWriter writer)
		{
			writer.Write((sbyte) type);
			writer.Write(isGolden);
		}

		public void DeserializeBytes(BinaryReader reader)
		{
			type = (HingeType) reader.ReadSByte();
			isGolden = reader.ReadBoolean();
		}
	}
}
