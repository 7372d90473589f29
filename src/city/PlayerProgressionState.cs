using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.city
{
    /// <summary>
    /// Represents the player's current placement in the city, and the alerts (if any) that should be immediately resolved.
    /// </summary>
    public class PlayerProgressionState
    {
        /// <summary>
        /// Type of state.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Error or undefined state.
            /// </summary>
            None,

            /// <summary>
            /// State between blockers.
            /// </summary>
            BetweenBlockers,

            /// <summary>
            /// State at a Monument, awaiting completion.
            /// </summary>
            AtMonument,

            /// <summary>
            /// State at a Roadblock, awaiting completion.
            /// </summary>
            AtRoadblock,

            /// <summary>
            /// State at a filled in city.
            /// </summary>
            RevisitingCity
        }

        /// <summary>
        /// Player's current state.
        /// </summary>
        public Type type;

        /// <summary>
        /// Missing resources to build the Monument if there is one, or an empty collection of resource types.
        /// </summary>
        public ReadOnlyCollection<Resource.Type> missingResourceTypes = new List<Resource.Type>().AsReadOnly();
    }
}
