/*
 * Reports two radii: one for scanning adjacent nodes and one for collision.
 */
namespace fenlevio.gameplay
{
    public interface IAdjacentNodeScanner
    {
        float GetAdjacentNodeScanRadius();
        float GetCollisionRadius();
    }
}
