using UnityEngine;

namespace fenlevio.gameplay
{
	public static class GameObjectHelper
	{
		/// <summary>
		/// Instantiates the prefab's object under parent and returns the clone's component;
		/// worldPositionStays keeps the prefab's world pose instead of its local one.
		/// </summary>
		public static T Instantiate<T>(T prefab, Transform parent, bool worldPositionStays) where T : Component
		{
			return Object.Instantiate(prefab, parent, worldPositionStays);
		}
	}
}
