using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A special cannon rule used by certain firework rockets, where the colors are weighted
	/// by count if there are many of the same color on the board
	/// </summary>
	public class FireworkCannonRule : CannonRule
	{
		/// <summary>
		/// A colour may appear more than once, so colours that show up more often are picked more
		/// often.
		/// </summary>
		readonly List<BubbleColor> _preferredBubbleColors;

		public FireworkCannonRule(List<BubbleColor> bubbleColorsWithMultiplicity, 
			CannonSpawningRuleConfig config, Dictionary<ColorGroup, BubbleColor> groupToColorMap) : base(config, groupToColorMap)
		{
			_preferredBubbleColors = bubbleColorsWithMultiplicity;
		}
		
		public override BubbleColor GetNextColor(BubbleColorHashSet colorsToChooseFrom, 
			BubbleColorHashSet colorsToAvoid)
		{
			// Preferred colours skip the config weights, sequence counts and avoid set completely.
			return HasPreferedColors() ? GetRandomPreferredColor() : base.GetNextColor(colorsToChooseFrom, colorsToAvoid);
		}
		
		/// <summary>
		/// While preferred colours exist, the cannon must not override them with a useful colour.
		/// </summary>
		public override bool IsAllowedToMakeColorUseful { get { return !HasPreferedColors(); } }

		#region Internal

		BubbleColor GetRandomPreferredColor()
		{
			if (_preferredBubbleColors.Count == 0)
			{
				// Only reached when called directly; GetNextColor already checks that the list is
				// not empty.
				throw new UnityEngine.UnityException("At least one prefered color is required");
			}
			return ListExtensions.Any(_preferredBubbleColors);
		}

		bool HasPreferedColors()
		{
			return _preferredBubbleColors.Count > 0;
		}

		#endregion
	}
}
