/*
 * Transformable wind zone config with a direction and a force, written as a byte and a float after
 * the base data.
 */
namespace fenlevio.gameplay.config {

	using System.IO;
	
	[System.Serializable]
	public class WindZoneConfig : BaseTransformableConfig {
		
		public Direction direction;
		public float force;
		
		public enum Direction {
			Right,
			Left
		}
		
		public override void SerializeBytes(BinaryWriter writer) {
			base.SerializeBytes( writer );
			
			writer.Write( (byte)direction );
			writer.Write( force );
		}
		
		public override void DeserializeBytes(BinaryReader reader) {
			
			base.DeserializeBytes( reader);
			
			direction 	= (Direction)reader.ReadByte();
			force 		= reader.ReadSingle();
		}

		public override void Mirror() {
			base.Mirror ();

			// Any value other than Left becomes Left, so the two directions swap on each mirror.
			direction = (direction == Direction.Left) ? Direction.Right : Direction.Left;
		}
	}
}
