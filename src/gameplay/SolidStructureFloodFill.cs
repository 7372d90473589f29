/*
 * Flood fill that accepts every node but follows only adjacent nodes, never connected ones.
 */
namespace fenlevio.gameplay
{
	public class SolidStructureFloodFill : BaseFloodFill
	{
		protected override bool TravelAlongSegmentedConnection()
		{
			return false;
		}

		protected override bool CanInclude(GridNodeData element)
		{
			return true;
		}
	}
}
