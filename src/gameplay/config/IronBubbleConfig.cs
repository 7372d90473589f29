/*
 * Extends the base grid data with a weak-connecting flag. The flag is written as one bool after
 * the base fields and read back from the same position.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class IronBubbleConfig : BaseGridConfig
    {
		public bool isWeakConnecting;

		public IronBubbleConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			writer.Write(isWeakConnecting);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			isWeakConnecting = reader.ReadBoolean();
		}
	}
}
