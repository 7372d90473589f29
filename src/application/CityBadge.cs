/*
 * Holds one city badge's kind, rarity and progress counters, and derives completion and a progress
 * fraction from them.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
    [Serializable]
    public class CityBadge
    {
        public enum Type
        {
            None = 0,
            BeatAllTier1 = 1,
            BeatAllTier2 = 2,
            BeatAllTier3 = 3,
            BuildAllBuildings = 4,
            UpgradeAllFactories = 5,
            DoAllTrades = 6
        }

        public Type type;
        public int rarity;
        public int collected = 0;
        public int needed = 0;

        public CityBadge() { }

        public bool IsCompleted 
        {
            get 
            {
                return collected >= needed;
            }
        }

        /// <summary>
        /// Divides collected by needed, so 3 of 4 gives 0.75; needed of 0 or less returns 0 instead
        /// of dividing. The result is not clamped, so collected above needed gives more than 1.
        /// </summary>
        public float GetNormalizedProgress() 
        {
            return needed > 0 ? collected / (float)needed : 0f;
        }
    }
}
