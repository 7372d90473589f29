/*
 * Transformable spikes config that stores a round or rectangular shape as one byte after the base
 * data.
 */
namespace fenlevio.gameplay.config {

	using System.IO;

	[System.Serializable]
	public class SpikesConfig : BaseTransformableConfig {

		public Type type;

		public enum Type {
			Round,
			Rectangular,
		}

		public override void SerializeBytes(BinaryWriter writer) {
			
			base.SerializeBytes( writer );

			writer.Write( (byte)type );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader);

			type = (Type)reader.ReadByte();
		}

		public override void Mirror() {
			base.Mirror ();

			// Mirrors by negating the x scale, so a scale of (2, 1) becomes (-2, 1); this is
			// skipped when there is no transform.
			if(transform != null) {
				Vec2 scl = transform.scl;
				transform.scl = new Vec2 () {
					x = scl.x * -1,
					y = scl.y
				};
			}
		}
	}
}
