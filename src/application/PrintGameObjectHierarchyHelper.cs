using System.Text;
using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// Names an object by its place in the hierarchy, for log lines.
	/// </summary>
	public static class PrintGameObjectHierarchyHelper
	{
		/// <summary>
		/// The scene and the path from the root, e.g. "City: MapUI/Panel/Label".
		/// </summary>
		public static string GetGameObjectHierarchyString(GameObject gameObject)
		{
			if (gameObject == null)
			{
				return "null";
			}
			StringBuilder path = new StringBuilder(gameObject.name);
			for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
			{
				path.Insert(0, parent.name + "/");
			}
			return gameObject.scene.name + ": " + path;
		}
	}
}
