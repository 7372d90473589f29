/*
 * Adds geyser length, width and a start-first flag to the base transformable data. They are
 * written as two floats and a bool after the base fields, and the reader consumes them in the same
 * order.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class GeyserConfig : BaseTransformableConfig
    {
		public float length;
		public float width;
		public bool startsFirst;

		public GeyserConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			writer.Write(length);
			writer.Write(width);
			writer.Write(startsFirst);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			length = reader.ReadSingle();
			width = reader.ReadSingle();
			startsFirst = reader.ReadBoolean();
		}
	}
}
