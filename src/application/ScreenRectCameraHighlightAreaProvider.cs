/*
 * Recomputes a RectTransform's screen rectangle through the given camera on each call, so the
 * result follows later layout changes.
 */
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ScreenRectCameraHighlightAreaProvider : IHighlightAreaProvider
	{
		private Camera _camera;
		private RectTransform _rectTransform;

		public ScreenRectCameraHighlightAreaProvider(RectTransform rectTransform, Camera camera)
		{
			_rectTransform = rectTransform;
			_camera = camera;
		}
		public Rect CalculateRect()
		{
			return _rectTransform.GetScreenRect(_camera);
		}
	}
}
