/*
 * Referencing config for a hinge with golden and clockwise flags and a rotation step. It is
 * written as two Int16 ids, two bools and one byte, and mirroring inverts the turning direction.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;

	[System.Serializable]
	public class RotatingHingeConfig : BaseReferencingConfig {
		public bool isGolden;
		public bool isRotatingClockwise;

		public DegreesPerRotation degreesPerRotation;

		public override void SerializeBytes(BinaryWriter writer) {
			writer.Write( (Int16)id );
			writer.Write( (Int16)referenceId );
			writer.Write( isGolden );
			writer.Write( isRotatingClockwise );
			writer.Write( (byte)degreesPerRotation );
		}

		public override void DeserializeBytes(BinaryReader reader) {
			id = reader.ReadInt16();
			referenceId = reader.ReadInt16();
			isGolden = reader.ReadBoolean();
			isRotatingClockwise = reader.ReadBoolean();
			degreesPerRotation = (DegreesPerRotation)reader.ReadByte();
		}

		public override void Mirror() {
			base.Mirror();

			isRotatingClockwise = !isRotatingClockwise;
		}


		/// <summary>
		/// Stored by numeric value as a byte, starting with Deg60 at 0, so reordering the members
		/// changes how saved data is read.
		/// </summary>
		public enum DegreesPerRotation {
			Deg60 = 0,
			Deg90,
			Deg120
		}
	}
}
