/*
 * Segmented connection with a contraction type and a strength, each stored as one byte after the
 * two base references.
 */
namespace fenlevio.gameplay.config {
	using System.IO;
	
	[System.Serializable]
	public class SpringConfig : SegmentedConnectionConfig
	{
		public Type type;
		public Strength strength;
		
		/// <summary>
		/// Read back by numeric value, so the member order is part of the saved format.
		/// </summary>
		public enum Strength {
			Weak,
			Medium,
			Strong,
			ExtraStrong,
			Maxime,
		}
		
		public enum Type {
			FullContraction,
			PartialContaction,
			Equilibrium
		}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			writer.Write((byte)type);
			writer.Write((byte)strength);
		}
		
		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);
			
			type = (Type)reader.ReadByte();
			strength = (Strength)reader.ReadByte();
		}
	}
}
