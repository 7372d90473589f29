/*
 * Returns the fixed rectangle passed to its constructor on every call.
 */
using UnityEngine;

namespace fenlevio.application
{
	public class RectHighlightAreaProvider : IHighlightAreaProvider
	{
		private Rect _rect;

		public RectHighlightAreaProvider(Rect rect)
		{
			_rect = rect;
		}

		public Rect CalculateRect()
		{
			return _rect;
		}
	}
}
