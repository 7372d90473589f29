/*
 * Logic config naming a tutorial, a delay and an optional receiver id.
 */
namespace fenlevio.gameplay.config {

	using System;
	using System.IO;

	[System.Serializable]
	public class TutorialLogicConfig : BaseLogicConfig {

		public TutorialName tutorialName;
		public float delay;
		public int receiverRef = -1;

		public override void SerializeBytes(BinaryWriter writer) {

			base.SerializeBytes( writer );

			// Written as an Int16 name, an Int32 receiver, then a float delay, which is not the
			// field order; DeserializeBytes must keep this sequence.
			writer.Write( (Int16)tutorialName);
			writer.Write(receiverRef);
			writer.Write( delay );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader );

			tutorialName = (TutorialName)reader.ReadInt16();
			receiverRef = reader.ReadInt32();
			delay = reader.ReadSingle();
		}

		/// <summary>
		/// -1 stays -1, while a receiver of 2 with an offset of 50 becomes 52.
		/// </summary>
		public override void OffsetId(int idOffset) {
			base.OffsetId( idOffset );

			if (receiverRef >= 0) { // A receiver was set in the config
				receiverRef += idOffset;
			}
		}
	}

}
