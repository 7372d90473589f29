/*
 * Caches the bubbles of one grid group for a color rule, plus a flag saying whether any exist.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class ColorSequencer
	{
		public ColorSequencerRule colorSequencerRule;
		public GridGroupBlock gridGroup;
		public List<BubbleData> targetBubbles = new List<BubbleData>();

		private bool _hasTargets;

		/// <summary>
		/// This is the only place the flag is updated, so HasOnScreenBubbles reflects the nodes as
		/// of the last call here.
		/// </summary>
		public void RefreshTargetBubbles()
		{
			targetBubbles.Clear();
			for (int nodeIndex = 0; nodeIndex < gridGroup.GridNodes.Count; nodeIndex++)
			{
				targetBubbles.Add(gridGroup.GridNodes[nodeIndex].BubbleData);
			}

			_hasTargets = targetBubbles.Count != 0;
		}

		public bool HasOnScreenBubbles()
		{
			return gridGroup.isVisible && _hasTargets;
		}

		public void Initialize()
		{
			RefreshTargetBubbles();
		}
	}
}
