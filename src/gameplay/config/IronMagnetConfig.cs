/*
 * Adds a magnet's state, strength and radius to the base transformable data. State and strength
 * are written as single bytes and radius as a float, after the base fields, and they are read back
 * in that exact order.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class IronMagnetConfig : BaseTransformableConfig
    {
		public IronMagnetState state;
		public IronMagnetStrength strength;
		public float radius;

		public IronMagnetConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			writer.Write((byte) state);
			writer.Write((byte) strength);
			writer.Write(radius);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			state = (IronMagnetState) reader.ReadByte();
			strength = (IronMagnetStrength) reader.ReadByte();
			radius = reader.ReadSingle();
		}
	}
}
