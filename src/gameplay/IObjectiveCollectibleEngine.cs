/*
 * Contract for creating objective collectibles at grid coordinates, destroying them and reading
 * each one's world position and rotation.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface IObjectiveCollectibleEngine : IBaseEngine
	{
		void CreateCollectible (ObjectiveCollectibleData collectible, int gridX, int gridY);
		void DestroyCollectible (ObjectiveCollectibleData collectible);
		Vector2 GetWorldPosition (ObjectiveCollectibleData data);
		Quaternion GetRotation (ObjectiveCollectibleData data);
	}
}
