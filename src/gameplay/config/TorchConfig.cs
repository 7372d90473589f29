/*
 * Transformable torch config that adds a lit flag, written as one byte after the base data.
 */
namespace fenlevio.gameplay.config {

	using System.IO;

	[System.Serializable]
	public class TorchConfig : BaseTransformableConfig {
		public bool isLit;

		public override void SerializeBytes(BinaryWriter writer) {
			
			base.SerializeBytes( writer );

			writer.Write( isLit );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader);

			isLit = reader.ReadBoolean();
		}
	}
}
