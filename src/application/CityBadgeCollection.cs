/*
 * Holds a list of city badges and rolls their progress up into one whole-number percentage for the
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    [Serializable]
    public class CityBadgeCollection
    {
        public List<CityBadge> badges = new List<CityBadge>();

        public CityBadgeCollection() { }

        /// <summary>
        /// Finds the first badge of the given type. If there is none, it creates a default badge
        /// and adds it to the list, so later calls return that same instance.
        /// </summary>
        public CityBadge GetBadge(CityBadge.Type type)
        {
            CityBadge result = badges.Find(b => b.type == type);
            if (result == null)
            {
                result = new CityBadge { type = type };
                badges.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Averages each badge's normalized progress and floors it. For example, progresses 1.0 and
        /// 0.5 give 1.5, then 150 / 2 = 75. An empty list returns 0 rather than dividing by zero.
        /// </summary>
        public int GetTotalCompletionPercentage()
        {
            int totalCompletionPercentage = 0;
            if (badges.Count > 0)
            {
                float totalProgress = 0;
                int badgeCount = badges.Count;
                foreach (CityBadge cityBadge in badges)
                {
                    totalProgress += cityBadge.GetNormalizedProgress();
                }
                totalCompletionPercentage = Mathf.FloorToInt((100 * totalProgress) / badgeCount);
            }
            return totalCompletionPercentage;
        }
    }
}
