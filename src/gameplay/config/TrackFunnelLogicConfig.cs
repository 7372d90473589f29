/*
 * Logic config holding a funnel step and an optional receiver id, both written as Int32 after the
 * base data.
 */
namespace fenlevio.gameplay.config {

	using System.IO;

	[System.Serializable]
	public class TrackFunnelLogicConfig : BaseLogicConfig {
		public FunnelStep funnelStep;
		/// <summary>
		/// Defaults to -1, which OffsetId leaves unchanged; a receiver of 5 with an offset of 20
		/// becomes 25.
		/// </summary>
		public int receiverRef = -1;
	

		public override void SerializeBytes(BinaryWriter writer) {

			base.SerializeBytes( writer );

			writer.Write( (int)funnelStep );
			writer.Write( receiverRef );
		}

		public override void DeserializeBytes(BinaryReader reader) {

			base.DeserializeBytes( reader );

			funnelStep = (FunnelStep)reader.ReadInt32();
			receiverRef = reader.ReadInt32();
		
		}

		public override void OffsetId(int idOffset) {
			base.OffsetId( idOffset );

			if (receiverRef >= 0) { // A receiver was set in the config
				receiverRef += idOffset;
			}
		}
	}

}
