/*
 * Turns 0–255 channel integers into Unity colors, and maps a ColorGroup to a color through its
 * position among the ColorGroup enum values.
 */
using UnityEngine;
using fenlevio.gameplay;
using fenlevio.gameplay.config;


namespace fenlevio.leveleditor
{
	public static class ColorUtils
	{
		public static UnityEngine.Color ColorFrom(int r, int g, int b)
		{
			// Each channel is divided by 255, so (255, 128, 0) gives roughly (1, 0.502, 0).
			return new UnityEngine.Color(r/255.0f, g/255.0f, b/255.0f);
		}

		public static UnityEngine.Color ColorFrom(int r, int g, int b, int a)
		{
			return new UnityEngine.Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
		}
	}


	public static class BubbleColorAndGroupExtensions
	{
		public static UnityEngine.Color ToColor(this ColorGroup colorGroup)
		{
			// The group's position selects the BubbleColor at that same position, so the third
			// group gets the third bubble color.
			int index = colorGroup.ToIndex();
			var availableBubbleColors = EnumUtils.GetValues<BubbleColor>();
			return availableBubbleColors[index].ToColor();
		}

		public static int ToIndex(this ColorGroup colorGroup)
		{
			var availableColorGroups = EnumUtils.GetValues<ColorGroup>();

			// Stays -1 when no value matches, and the loop has no break.
			int colorGroupIndex = -1;
			for(int i = 0; i < availableColorGroups.Count; i++)
			{
				if(availableColorGroups[i] == colorGroup)
				{
					colorGroupIndex = i;
				}
			}
			return colorGroupIndex;
		}
	}
}
