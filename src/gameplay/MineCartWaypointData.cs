/*
 * Per-waypoint state and editor ordering index, linked to its scene behaviour.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class MineCartWaypointData : BehaviourData<MineCartWaypointBehaviour>
    {
        public int editorIndex;
        public MineCartWaypointState state;
    }
}
