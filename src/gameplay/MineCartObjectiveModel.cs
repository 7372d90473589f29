/*
 * Waypoints sorted by editor index, plus the index of the current target waypoint.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class MineCartObjectiveModel
    {
        public int nextWaypointIndex;
        public List<MineCartWaypointData> waypoints = new List<MineCartWaypointData>();
    }
}
