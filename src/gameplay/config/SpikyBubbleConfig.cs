/*
 * Referencing config with an active flag, written as an Int16 id, an Int16 reference id, then a
 * bool, without calling the base serializer. Reading follows the same order.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;

	[System.Serializable]
	public class SpikyBubbleConfig : BaseReferencingConfig {
		public bool         isActive;
		
		public override void SerializeBytes(BinaryWriter writer) {
			writer.Write( (Int16)id );
			writer.Write( (Int16)referenceId );
			writer.Write( isActive );
		}

		public override void DeserializeBytes(BinaryReader reader) {
			id 			= reader.ReadInt16();
			referenceId	= reader.ReadInt16();
			isActive 		= reader.ReadBoolean();
		}
	}
}
