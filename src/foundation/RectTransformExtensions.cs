using UnityEngine;

namespace fenlevio
{
	public static class RectTransformExtensions
	{
		/// <summary>
		/// The screen rect that the element's corners cover as the given camera sees them.
		/// </summary>
		public static Rect GetScreenRect(this RectTransform rectTransform, Camera camera)
		{
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);
			Vector2 min = camera.WorldToScreenPoint(corners[0]);
			Vector2 max = min;
			for (int i = 1; i < corners.Length; i++)
			{
				Vector2 screenPoint = camera.WorldToScreenPoint(corners[i]);
				min = Vector2.Min(min, screenPoint);
				max = Vector2.Max(max, screenPoint);
			}
			return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
		}
	}
}
