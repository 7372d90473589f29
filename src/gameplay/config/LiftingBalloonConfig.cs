/*
 * Adds a lifting force to the base referencing data. It is written as one float after the base
 * fields and read back from the same position.
 */
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class LiftingBalloonConfig : BaseReferencingConfig
    {
		public float force;

		public LiftingBalloonConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write(force);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			force = reader.ReadSingle();
		}
	}
}
