/*
 * Averages the world positions of the behaviours bound to the given grid nodes and flattens the
 * result onto z = 0, giving derived effect engines a centre point.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BaseEffectsEngine : BaseEngine
	{
		protected static Vector3 GetCenterOfMass(List<GridNodeData> gridNodes)
		{
			// Null or empty input throws here instead of dividing by a zero count.
			if (gridNodes == null || gridNodes.Count == 0)
			{
				throw new UnityException("Grid nodes count should be checked before to be > 0");
			}

			Vector3 center = Vector3.zero;
            
			for (int i = 0; i < gridNodes.Count; i++)
			{
				GridNodeData gridNodeData = gridNodes[i];
				GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNodeData);
				center += gridNodeBehaviour.transform.position;
			}
            
			center /= gridNodes.Count;
			center.z = 0;
            
			return center;
		}
	}
}
