/*
 * Extends the base transformable data with a story element type. The type is written as one byte
 * after the base fields and read back in the same order, so its enum value must fit 0 to 255.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class GameplayStoryElementConfig : BaseTransformableConfig
    {
		public GameplayStoryElementType elementType;

		public GameplayStoryElementConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			writer.Write((byte) elementType);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			elementType = (GameplayStoryElementType) reader.ReadByte();
		}
	}
}
