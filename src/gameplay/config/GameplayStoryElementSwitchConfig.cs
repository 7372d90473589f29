/*
 * A logic switch that also lists story element ids. The list is written and read after the base
 * switch data through the shared int-list helpers.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace fenlevio.gameplay.config
{
	[Serializable]
	public class GameplayStoryElementSwitchConfig : BaseLogicSwitchConfig
	{
		public List<int> storyElementRefs = new List<int>();

		public GameplayStoryElementSwitchConfig() { }

		public override void SerializeBytes(BinaryWriter writer)
		{
			base.SerializeBytes(writer);
			
			SerializeIntListBytes(writer, storyElementRefs);
		}

		public override void DeserializeBytes(BinaryReader reader)
		{
			base.DeserializeBytes(reader);

			storyElementRefs = DeserializeIntListBytes(reader);
		}

		/// <summary>
		/// All story element refs are shifted by the offset along with the base ids, with no check
		/// for negatives.
		/// </summary>
		public override void OffsetId(int idOffset)
		{
			base.OffsetId(idOffset);

			for (int i = 0; i < storyElementRefs.Count; i++)
			{
				storyElementRefs[i] = (storyElementRefs[i] + idOffset);
			}
		}
	}
}
