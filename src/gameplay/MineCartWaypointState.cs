/*
 * Four waypoint states with no explicit values, so they number 0 to 3.
 */
namespace fenlevio.gameplay {
    public enum MineCartWaypointState{
        NotPassed,
        Next,
        NextActivated,
        Passed,
    }
}
