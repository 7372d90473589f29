/*
 * Read-only view of an aiming line: a point count, indexed point access sized by that count, and a
 * fireball flag.
 */
namespace fenlevio.gameplay
{
    public interface IAimingLineTrajectory
    {
        bool IsFireball();
        int CountPoints();
        AimingLineTrajectory.Point GetPoint(int index);
    }
}
