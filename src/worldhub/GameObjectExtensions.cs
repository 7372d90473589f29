using UnityEngine;

namespace fenlevio.worldhub
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Sets the active state only when it differs, so OnEnable/OnDisable run once per change.
		/// </summary>
		public static void SetActiveOnce(this GameObject gameObject, bool active)
		{
			if (gameObject.activeSelf != active)
			{
				gameObject.SetActive(active);
			}
		}
	}
}
