/*
 * Scene object for a connection anchor, bound to its anchor data.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SegmentedConnectionAnchorBehaviour : DataBehaviour<SegmentedConnectionAnchorData>
	{
	}
}
