/*
 * Counts collected bubbles per ColorGroup in a fixed array indexed by the enum's integer value.
 */
using System.Diagnostics;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GatheredResourcesModel : IInjectable
    {
        private int[] _collectedBubbles;

        public GatheredResourcesModel()
        {
            var length = 5;
            _collectedBubbles = new int[length];
        }

        private int ColorGroupToInt(config.ColorGroup colorGroup)
        {
            return (int)colorGroup;
        }

        /// <summary>
        /// Throws if any ColorGroup value falls outside the array's indices; calls to it take
        /// effect only in builds that define SPIRIT_BUBBLES_CI.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_ValidateArrayIsLargeEnough()
        {
            var allColorGroups = EnumUtils.GetValues<config.ColorGroup>();
            foreach (var colorGroup in allColorGroups)
            {
                var asInt = ColorGroupToInt(colorGroup);
                if (asInt < 0 || asInt >= _collectedBubbles.Length)
                {
                    throw new UnityException("Color group enum is not sequential. This will break.");
                }
            }
        }

        public void CollectBubble(config.ColorGroup colorGroup)
        {
            // A ColorGroup whose integer value lies outside 0 to 4 throws IndexOutOfRangeException
            // here and in GetCollectedBubbles.
            _collectedBubbles[ColorGroupToInt(colorGroup)]++;
        }

        public int GetCollectedBubbles(config.ColorGroup colorGroup)
        {
            return _collectedBubbles[ColorGroupToInt(colorGroup)];
        }
    }
}
