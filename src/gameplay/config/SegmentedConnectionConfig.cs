/*
 * Abstract transformable config joining exactly two bubbles by id. The two references are written
 * as Int16 after the base data, read back into a cleared list, and shifted together by OffsetId.
 */
namespace fenlevio.gameplay.config {

	using System;
	using System.IO;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class SegmentedConnectionConfig : BaseTransformableConfig 
	{
		public List<int> bubbleRefs = new List<int>();

		protected SegmentedConnectionConfig () : base (){}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes( writer );

			// Throws a UnityException rather than write a connection that does not have exactly
			// two ends.
			if( bubbleRefs.Count != 2 ) {
				throw new UnityEngine.UnityException( "SegmentedConnection not connected on both sides" );
			}

			writer.Write( (Int16)bubbleRefs[0] );
			writer.Write( (Int16)bubbleRefs[1] );
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes( reader );

			bubbleRefs.Clear();

			bubbleRefs.Add( reader.ReadInt16() );
			bubbleRefs.Add( reader.ReadInt16() );
		}
		
		public override void OffsetId(int  idOffset) {
			base.OffsetId( idOffset );


			// Every reference is shifted, with no check for negative values.
			for( int i = 0; i < bubbleRefs.Count; i++ ) {
				bubbleRefs[i] += idOffset;
			}
		}
	}
}
