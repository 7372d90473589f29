/*
 * Holds the level's colour assignments. groupToColorMap maps groups to colours,
 * allResourcesToColorsMap marks which colours are resource types, and
 * configuredResourceColorGroups lists the resource groups in play. BuildInverse must run after
 * groupToColorMap is filled, because ColorGroupFromColor reads only the cached inverse.
 * ColorGroupFromColor and the resource search in GetResourcesForThisLevel log an error and return
 * Group_0 or Common rather than throwing.
 */
using System;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BubbleColorModel : IInjectable
	{
		public const int NUM_COLOR_GROUPS = 5;

		/// <summary>
		/// NUM_COLOR_GROUPS only presizes these dictionaries; it does not limit how many entries
		/// they hold.
		/// </summary>
		public Dictionary<ColorGroup, BubbleColor> groupToColorMap = new Dictionary<ColorGroup, BubbleColor>(NUM_COLOR_GROUPS);
		private Dictionary<BubbleColor, ColorGroup> _cachedGroupToColorMapInverse = new Dictionary<BubbleColor, ColorGroup>(NUM_COLOR_GROUPS);
		public Dictionary<Resource.Type, BubbleColor> allResourcesToColorsMap = new Dictionary<Resource.Type, BubbleColor>();
		public Dictionary<ColorGroup, Resource.Type> configuredResourceColorGroups = new Dictionary<ColorGroup, Resource.Type>();

		public ColorGroup ColorGroupFromColor(BubbleColor color)
		{
			if (!_cachedGroupToColorMapInverse.TryGetValue(color, out var colourGroup))
			{
				SBDebug.LogError("Could not devise color group from color", "Color: " + color);
				colourGroup = ColorGroup.Group_0;
			}

			return colourGroup;
		}

		/// <summary>
		/// The inverse is overwritten, never cleared: if two groups share a colour, the one
		/// enumerated last wins, and entries left from an earlier mapping remain.
		/// </summary>
		public void BuildInverse()
		{
			foreach (var pair in groupToColorMap)
			{
				_cachedGroupToColorMapInverse[pair.Value] = pair.Key;
			}
		}

		/// <summary>
		/// Builds a new dictionary on each call, so a caller can change the result without
		/// affecting other callers.
		/// </summary>
		public static Dictionary<Resource.Type, BubbleColor> HardcodedResourceToColorMapping()
		{
			var dict = new Dictionary<Resource.Type, BubbleColor>();
			dict.Add(Resource.Type.Common, BubbleColor.Red);
			dict.Add(Resource.Type.Rare, BubbleColor.Green);
			dict.Add(Resource.Type.Epic, BubbleColor.Orange);

			return dict;
		}

		public Boolean IsResource(BubbleColor color)
		{
			// ContainsValue scans every entry in the map.
			return allResourcesToColorsMap.ContainsValue(color);
		}

		public Boolean IsResource(ColorGroup colorGroup)
		{
			// The indexer throws KeyNotFoundException for a group that has no colour.
			BubbleColor color = groupToColorMap[colorGroup];
			return IsResource(color);
		}

		public List<BubbleColor> GetResourceColors()
		{
			return new List<BubbleColor>( allResourcesToColorsMap.Values );
		}

		public List<ColorGroup> GetResourceColorGroupsForThisLevel()
		{
			List<ColorGroup> colorGroups = new List<ColorGroup>();

			foreach(KeyValuePair<ColorGroup, Resource.Type> pair in configuredResourceColorGroups)
			{
				colorGroups.Add(pair.Key);
			}

			return colorGroups;
		}

		public List<Resource.Type> GetResourcesForThisLevel()
		{
			List<ColorGroup> colorGroups = GetResourceColorGroupsForThisLevel();
			return colorGroups.ConvertAll( colorGroup => {

				BubbleColor color = groupToColorMap[colorGroup];

				// Reverse search by linear scan; if several resource types share a colour, the
				// first one enumerated is returned.
				foreach (KeyValuePair<Resource.Type, BubbleColor> pair in allResourcesToColorsMap)
				{
					if ( pair.Value == color ) { return pair.Key; }
				}

				SBDebug.LogError("Could not find resource for color group : " + colorGroup + " , color: " + color);
				return Resource.Type.Common;
			});
		}
	}
}
