/*
 * Pools HashSet<GridNodeData> instances; FillFrom clears its set first, so sets taken from here
 * need no clearing.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class GridNodeHashSetPool: StackBasedGenericPool<HashSet<GridNodeData>>, IInjectable
	{
	}
}
