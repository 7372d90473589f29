/*
 * Referencing config for a turbine, holding a rotation type, duration, force and an optional
 * clogging bubble id. The ids are written as Int16, the type as a byte, duration and force as
 * floats and the clogging id as Int32, and they are read back in the same order. Mirroring swaps
 * the type left for right through TurbineTypeHelper, and OffsetId shifts the clogging id only when
 * it is set.
 */
namespace fenlevio.gameplay.config {
	using System;
	using System.IO;

	[System.Serializable]
	public class TurbineConfig : BaseReferencingConfig {
		public TurbineRotationType type;
		public float duration = 3.5f;
		public float force = 400f;
		/// <summary>
		/// -1 marks that there is no clogging bubble; OffsetId skips negative values.
		/// </summary>
		public int cloggingBubble = -1;

		public override void SerializeBytes(BinaryWriter writer) {
			writer.Write( (Int16)id );
			writer.Write( (Int16)referenceId );
			writer.Write( (byte)type );
			writer.Write( duration );
			writer.Write( force );
			writer.Write( cloggingBubble );
		}

		public override void DeserializeBytes(BinaryReader reader) {
			id 				= reader.ReadInt16();
			referenceId		= reader.ReadInt16();
			type			= (TurbineRotationType)reader.ReadByte();
			duration		= reader.ReadSingle();
			force			= reader.ReadSingle();
			cloggingBubble	= reader.ReadInt32();
		}

		public override void Mirror() {
			// Throws a UnityException for any type that the helper does not list.
			type = TurbineTypeHelper.GetHorizontalTurbineOpposite( type );
		}

		public override void OffsetId(int idOffset) {
			base.OffsetId( idOffset );

			if( cloggingBubble >= 0 ) {
				cloggingBubble += idOffset;
			}
		}
	}

	public static class TurbineTypeHelper {
		/// <summary>
		/// Swaps the left and right parts of the direction, so TopRight gives TopLeft and
		/// BottomLeft gives BottomRight.
		/// </summary>
		public static TurbineRotationType GetHorizontalTurbineOpposite( TurbineRotationType turbineType ) {
			switch( turbineType ) {
	
			case TurbineRotationType.Right:					return TurbineRotationType.Left;	
			case TurbineRotationType.TopRight:				return TurbineRotationType.TopLeft;	
			case TurbineRotationType.TopLeft:				return TurbineRotationType.TopRight;
			case TurbineRotationType.Left:					return TurbineRotationType.Right;
			case TurbineRotationType.BottomLeft:			return TurbineRotationType.BottomRight;
			case TurbineRotationType.BottomRight:			return TurbineRotationType.BottomLeft;	
				default: throw new UnityEngine.UnityException( "Unknown horizontal opposite type for: " + turbineType );
			}
		}
		/// <summary>
		/// Swaps top and bottom and returns Right and Left unchanged, so TopLeft gives BottomLeft.
		/// </summary>
		public static TurbineRotationType GetVerticalTurbineOpposite( TurbineRotationType turbineType ) {
			switch( turbineType ) {
	
			case TurbineRotationType.Right:				return turbineType;
			case TurbineRotationType.Left:				return turbineType;
			case TurbineRotationType.TopRight:			return TurbineRotationType.BottomRight;	
			case TurbineRotationType.TopLeft:			return TurbineRotationType.BottomLeft;	
			case TurbineRotationType.BottomLeft:		return TurbineRotationType.TopLeft;
			case TurbineRotationType.BottomRight:		return TurbineRotationType.TopRight;
				default: throw new UnityEngine.UnityException( "Unknown vertical opposite type for: " + turbineType );
			}
		}
	}
}
