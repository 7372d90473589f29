/*
 * Writes its own layout without calling the base: id and reference id as Int32 values, then the
 * open flag. It reads them back in that order.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class GolemBubbleConfig : BaseReferencingConfig
	{
		public bool isOpen;

		public GolemBubbleConfig()
		{
		}

		public override void SerializeBytes(BinaryWriter writer)
		{
			writer.Write(id);
			writer.Write(referenceId);
			writer.Write(isOpen);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			id = reader.ReadInt32();
			referenceId = reader.ReadInt32();
			isOpen = reader.ReadBoolean();
		}
	}
}
