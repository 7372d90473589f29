/*
 * Sets what a mini cannon is loaded with and its color group. Both are written as two signed bytes
 * after the base transformable data and read back in that order.
 */
using System;
using System.IO;

namespace fenlevio.gameplay.config
{
    [Serializable]
	public class MiniCannonConfig : BaseTransformableConfig
    {
		public enum BubbleLoadType
		{
			/// <summary>
			/// These numbers are stored raw, so renumbering them would change how saved data loads.
			/// </summary>
			None = 0,
			Colored = 1,
			Sticky = 2,
			Iron = 3,
			Black = 4,
		}

		public MiniCannonConfig.BubbleLoadType bubbleLoadType;
		public ColorGroup bubbleColorGroup;

		public MiniCannonConfig() {}

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);

			writer.Write((sbyte) bubbleLoadType);
			writer.Write((sbyte) bubbleColorGroup);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			bubbleLoadType = (MiniCannonConfig.BubbleLoadType) reader.ReadSByte();
			bubbleColorGroup = (ColorGroup) reader.ReadSByte();
		}
	}
}
