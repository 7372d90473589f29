/*
 * Writes the id and reference id as Int16, then the pixie flag as one byte, without calling the
 * base serializer. DeserializeBytes reads the same three values in the same order.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;

	[System.Serializable]
	public class PixieConfig : BaseReferencingConfig {
		public bool hasAPixie;

		public override void SerializeBytes(BinaryWriter writer) {
			writer.Write( (Int16)id );
			writer.Write( (Int16)referenceId );
			writer.Write( hasAPixie );
		}

		public override void DeserializeBytes(BinaryReader reader) {
			id 					= reader.ReadInt16();
			referenceId 		= reader.ReadInt16();
			hasAPixie			= reader.ReadBoolean();
		}
	}
}
