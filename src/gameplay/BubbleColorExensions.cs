/*
 * The ToColor extension maps each BubbleColor to a fixed display Color. The eight palette values
 * are built once from 0–255 RGB components, as static readonly fields, so each call just returns a
 * stored value.
 */
using Color = UnityEngine.Color;
using fenlevio.leveleditor;

namespace fenlevio.gameplay
{
	public static class BubbleColorExensions
	{
		private static readonly Color blue   = ColorUtils.ColorFrom(10,  147, 254);
		private static readonly Color green  = ColorUtils.ColorFrom(150, 200, 40);
		private static readonly Color orange = ColorUtils.ColorFrom(255, 143, 1);
		private static readonly Color pink   = ColorUtils.ColorFrom(255, 93,  163);
		private static readonly Color purple = ColorUtils.ColorFrom(203, 35,  216);
		private static readonly Color red    = ColorUtils.ColorFrom(230, 33,  43);
		private static readonly Color yellow = ColorUtils.ColorFrom(255, 226, 8);
		private static readonly Color black  = ColorUtils.ColorFrom(50,  56,  80);

		public static Color ToColor(this BubbleColor bubbleColor)
		{
			switch (bubbleColor)
			{
				case BubbleColor.Blue:   return blue;
				case BubbleColor.Green:  return green;
				case BubbleColor.Orange: return orange;
				case BubbleColor.Pink:   return pink;
				case BubbleColor.Purple: return purple;
				case BubbleColor.Red:    return red;
				case BubbleColor.Yellow: return yellow;
				case BubbleColor.Black:  return black;
				// Any value without a case here, including a cast integer outside these eight
				// members, gives white instead of throwing.
				default: return Color.white;
			}
		}
	}
}
