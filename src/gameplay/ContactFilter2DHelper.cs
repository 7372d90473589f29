using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Builds contact filters for casts and overlap queries from layer names.
	/// </summary>
	public static class ContactFilter2DHelper
	{
		/// <summary>
		/// inclusive: only the named layers are hit; otherwise every layer but the named ones.
		/// No names with inclusive false filters no layer at all. useTriggers decides whether
		/// trigger colliders are hit.
		/// </summary>
		public static ContactFilter2D GetContactFilter(bool inclusive, string[] includeLayers, bool useTriggers)
		{
			var filter = new ContactFilter2D();
			filter.useTriggers = useTriggers;

			int mask = includeLayers == null ? 0 : LayerMask.GetMask(includeLayers);
			if (inclusive)
			{
				filter.SetLayerMask(mask);
			}
			else if (mask != 0)
			{
				filter.SetLayerMask(~mask);
			}

			return filter;
		}
	}
}
