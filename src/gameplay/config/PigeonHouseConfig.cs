/*
 * Grid config extended with bubble reference slots, a camera scroll offset and an ammo value.
 * These are written after the base data as an Int16 count, one Int16 per slot, a float, then an
 * Int16 ammo value.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;
	using UnityEngine;

	[System.Serializable]
	public class PigeonHouseConfig : BaseGridConfig {
		public int[]             bubbles = new int[5];
		public float             cameraScrollOffset;
		public PigeonHouseAmmo   ammo;

		public override void SerializeBytes(BinaryWriter writer) {
			base.SerializeBytes( writer );

			writer.Write( (Int16)bubbles.Length );
			for( int i = 0; i < bubbles.Length; i++ ) {
				writer.Write( (Int16)bubbles[i] );
			}

			writer.Write( cameraScrollOffset );
			writer.Write( (Int16)ammo );
		}

		public override void DeserializeBytes(BinaryReader reader) {
			base.DeserializeBytes( reader );

			// The array size comes from the stored count, not from the default of five.
			Int16 length = reader.ReadInt16();
			bubbles = new int[length];
			for( int i = 0; i < length; i++ ) {
				bubbles[i] = reader.ReadInt16();
			}
			cameraScrollOffset = reader.ReadSingle();
			ammo = (PigeonHouseAmmo)reader.ReadInt16();
		}
		public override void OffsetId(int idOffset) {
			base.OffsetId( idOffset );
			for( int i = 0; i < bubbles.Length; i++ ) {
				// Negative slots are left unchanged, so -1 stays -1, while 4 with an offset of 10
				// becomes 14.
				if(bubbles[i] < 0){continue;}
				bubbles[i] += idOffset;
			}
		}

		public override void Mirror() {
			base.Mirror ();

			// Swaps slot 0 with slot 1 and slot 2 with slot 3, leaving slot 4 as it is; the array
			// needs at least four slots.
			int topLeft = bubbles[1];
			int bottomLeft = bubbles[3];

			bubbles[1] = bubbles[0];
			bubbles[3] = bubbles[2];
			bubbles[0] = topLeft;
			bubbles[2] = bottomLeft;
		}
	}
}
