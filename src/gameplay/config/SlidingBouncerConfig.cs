/*
 * Transformable config for a movable bouncer with a shape, a rotation flag, mass and angular drag.
 */
namespace fenlevio.gameplay.config {

	using System.IO;

	[System.Serializable]
	public class SlidingBouncerConfig : BaseTransformableConfig {

		public Type type;
		public bool canRotate;
		public float mass;
		public float angularDrag;

		public enum Type {
			Invalid,
			Rect,
			Round,
			RoundRect,
			Square,
			Triangle
		}

		/// <summary>
		/// After the base data the order is the shape as a signed byte, a bool, then two floats;
		/// DeserializeBytes reads them in the same order.
		/// </summary>
		public override void SerializeBytes(BinaryWriter writer) {
			
			base.SerializeBytes( writer );

			writer.Write( (sbyte)type );
			writer.Write( canRotate );
			writer.Write( mass );
			writer.Write( angularDrag );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader );

			type = (Type)reader.ReadSByte();
			canRotate = reader.ReadBoolean();
			mass = reader.ReadSingle();
			angularDrag = reader.ReadSingle();
		}

	}
}
