/*
 * Adds a color group to the base transformable data. It is appended as one byte after the base
 * fields on write and read back from the same position.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class ColorPortalConfig : BaseTransformableConfig
	{
		public ColorGroup group;

		public ColorPortalConfig()
		{
		}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write((byte) group);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			group = (ColorGroup) reader.ReadByte();
		}
	}
}
