using System;
using System.Collections.Generic;
using fenlevio.application;
using Object = UnityEngine.Object;

namespace fenlevio.city
{
    /// <summary>
    /// Holds the last result of UpdateMissionsCommand for the overview screen.
    /// </summary>
    public class MissionsModel : IInjectable
    {
        /// <summary>
        /// Current player progression state, including alerts for user action
        /// </summary>
        public PlayerProgressionState playerProgressionState = new PlayerProgressionState();

        /// <summary>
        /// List of missions recommended to the player
        /// </summary>
        public List<Mission> recommendedMissions = new List<Mission>();

        /// <summary>
        /// City badge collection with all current collected and uncollected city badges.
        /// </summary>
        public CityBadgeCollection cityBadgeCollection = new CityBadgeCollection();

        /// <summary>
        /// Replaces the fields with new empty instances instead of clearing lists that callers may
        /// still hold.
        /// </summary>
        public void Reset()
        {
            playerProgressionState = new PlayerProgressionState();
            recommendedMissions = new List<Mission>();
            cityBadgeCollection = new CityBadgeCollection();
        }
    }
}
