using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Picks a bubble colour for every colour group: groups tied to a resource reward get that
    /// resource's fixed colour, the rest draw from the colours left over.
    /// </summary>
    public class AssignColorsToGroupsCommand : BaseCommand
    {
        [Inject] protected BubbleColorModel _bubbleColorModel;

        public void Execute(ResourceRewards rewards)
        {
            // The map is rebuilt on every call, so entries from an earlier level never carry over.
            _bubbleColorModel.allResourcesToColorsMap = BubbleColorModel.HardcodedResourceToColorMapping();
            var availableColorGroups = EnumUtils.GetValues<ColorGroup>();
            var availableColors = EnumUtils.GetValues<BubbleColor>();

            // Colors bound to resources are not available for the other groups.
            foreach (var resourceToColorMap in _bubbleColorModel.allResourcesToColorsMap)
            {
                availableColors.Remove(resourceToColorMap.Value);
            }

            // For color weighted color selection later on for groups without reward
            var wasColorAssigned = new Dictionary<BubbleColor, bool>();
            var colors = EnumUtils.GetValues<BubbleColor>();
            foreach (var color in colors)
            {
                wasColorAssigned[color] = false;
            }

            // With no reward mappings, Group_4 is pinned to Red so it is always filled before the
            // random draw below.
            if (rewards.mappings.Count != 0)
            {
                foreach (var mapping in rewards.mappings)
                {
                    var colorGroup = mapping.colorGroup;
                    var resourceType = mapping.resourceType;
                    // Throws if a reward names a resource that the hardcoded mapping lacks.
                    var colorFromReward = _bubbleColorModel.allResourcesToColorsMap[resourceType];
                    _bubbleColorModel.configuredResourceColorGroups[colorGroup] = resourceType;
                    availableColorGroups.Remove(colorGroup);
                    _bubbleColorModel.groupToColorMap[colorGroup] = colorFromReward;
                    wasColorAssigned[colorFromReward] = true;
                }
            }
            else
            {
                _bubbleColorModel.groupToColorMap[ColorGroup.Group_4] = BubbleColor.Red;
                availableColorGroups.Remove(ColorGroup.Group_4);
            }

            // Each group removes its colour from availableColors, so no two groups share a colour.
            // With more groups left than colours, index 0 or the weighted draw runs out.
            foreach (var colorGroup in availableColorGroups)
            {
                if (DebugOptions.Instance.deterministicColorGroups)
                {
                    // Debug path: groups take the free colours in enum order, so runs repeat
                    // without randomness.
                    var color = availableColors[0];
                    availableColors.RemoveAt(0);
                    _bubbleColorModel.groupToColorMap[colorGroup] = color;
                    continue;
                }

                // Returning 0 excludes a colour. Assignments made earlier in this loop change
                // later weights, so group order affects the outcome.
                float Weight(BubbleColor color)
                {
                    // A bad color assignment would be two neigbour colors are available (purple and pink) but not the middle one (blue).
                    // This is actually so bad, that the column with the default "bouncey" wall is not cleared, as you can only have one visible (purple).

                    if (color == default(BubbleColor) && wasColorAssigned[BubbleColor.Purple])
                    {
                        return 0;
                    }

                    // Avoid pink colors
                    if (color == BubbleColor.Pink && wasColorAssigned[BubbleColor.Purple])
                    {
                        return 0;
                    }

                    // Avoid purple colors
                    if (color == BubbleColor.Purple)
                    {
                        if (wasColorAssigned[BubbleColor.Blue] || wasColorAssigned[BubbleColor.Pink])
                        {
                            return 0;
                        }
                    }

                    // Avoid yellow when orange is assigned
                    if (color == BubbleColor.Yellow && wasColorAssigned[BubbleColor.Orange])
                    {
                        return 0;
                    }

                    // Avoid black color
                    if (color == BubbleColor.Black)
                    {
                        return 0;
                    }

                    return 1;
                }

                // wasColorAssigned also holds reward colours, so they steer this choice even
                // though they were removed from availableColors.
                var mappedColor = availableColors.WeightedRandomElement(Weight);
                availableColors.Remove(mappedColor);

                _bubbleColorModel.groupToColorMap[colorGroup] = mappedColor;
                wasColorAssigned[mappedColor] = true;
            }

            // Inverse all reward colors
            _bubbleColorModel.BuildInverse();
        }
    }
}
