/*
 * Flood fill that accepts every node and follows both adjacent and connected nodes.
 */
namespace fenlevio.gameplay
{
	public class ConnectivityFloodFill : BaseFloodFill
	{
		protected override bool TravelAlongSegmentedConnection()
		{
			return true;
		}

		protected override bool CanInclude(GridNodeData element)
		{
			return true;
		}
	}
}
