/*
 * Referencing config holding only its id and reference id, both written and read as Int16 without
 * calling the base serializer.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;
	
	[System.Serializable]
	public class ShelledBubbleConfig : BaseReferencingConfig {
		
		public override void SerializeBytes(BinaryWriter writer) {
			writer.Write( (Int16)id );
			writer.Write( (Int16)referenceId );
		}
		
		public override void DeserializeBytes(BinaryReader reader) {
			id = reader.ReadInt16();
			referenceId = reader.ReadInt16();
		}
	}
}
