using System.Text;
using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// Names a game object by its place in the hierarchy for log messages, e.g. "Canvas/Panel/Label".
	/// </summary>
	public static class PrintGameObjectHierarchyHelper
	{
		public static string GetGameObjectHierarchyString(GameObject gameObject)
		{
			if (gameObject == null)
			{
				return "(null)";
			}
			StringBuilder path = new StringBuilder(gameObject.name);
			for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
			{
				path.Insert(0, parent.name + "/");
			}
			return path.ToString();
		}
	}
}
