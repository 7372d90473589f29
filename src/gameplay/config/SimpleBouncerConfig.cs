/*
 * Transformable config that adds a bouncer shape, written as one signed byte after the base data.
 */
namespace fenlevio.gameplay.config {

	using System.IO;

	[System.Serializable]
	public class SimpleBouncerConfig : BaseTransformableConfig {

		public Type type;

		/// <summary>
		/// Invalid is 0, so a new config starts with that shape.
		/// </summary>
		public enum Type {
			Invalid,
			Rect,
			Round,
			RoundRect,
			Square,
			Triangle,
			Reactive
		}

		public override void SerializeBytes(BinaryWriter writer) {
			
			base.SerializeBytes( writer );

			writer.Write( (sbyte)type );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader );

			type = (Type)reader.ReadSByte();
		}

	}
}
