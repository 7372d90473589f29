/*
 * Builds a screen-space rectangle around both of the cannon's bubble swap areas, to be used as a
 * highlight. A square box is centred midway between the queued and loaded areas, sized in world
 * space, then projected through the gameplay camera.
 */
using UnityEngine;
using fenlevio.gameplay;

namespace fenlevio.application
{
	public class BubbleSwapHighlightAreaProvider : IHighlightAreaProvider
	{
		private ICannonEngine _cannonEngine;
		private IGameplayCameraEngine _gameplayCameraEngine;

		public BubbleSwapHighlightAreaProvider(ICannonEngine cannonEngine, IGameplayCameraEngine gameplayCameraEngine)
		{
			_cannonEngine = cannonEngine;
			_gameplayCameraEngine = gameplayCameraEngine;
		}

		public Rect CalculateRect()
		{
			var swapAreaData = _cannonEngine.GetSwapAreaData();
			var camera = _gameplayCameraEngine.GetCamera();

			float radius = Mathf.Max(swapAreaData.queuedBubbleSwapAreaRadius, swapAreaData.loadedBubbleSwapAreaRadius);
			Vector3 center = (swapAreaData.queuedBubbleSwapAreaCenter + swapAreaData.loadedBubbleSwapAreaCenter) / 2f;

			// Half-size of the box is the distance from the midpoint to the queued centre plus the
			// larger radius. Centres (0,0,0) and (2,0,0) with radii 0.5 and 0.7 give a midpoint of
			// (1,0,0) and a half-size of 1 + 0.7 = 1.7.
			var swapAreaDistance = (center - swapAreaData.queuedBubbleSwapAreaCenter).magnitude + radius;
			var topLeft = center - swapAreaDistance * Vector3.one;
			var bottomRight = center + swapAreaDistance * Vector3.one;

			var screenTopLeft = camera.WorldToScreenPoint(topLeft);
			var screenBottomRight = camera.WorldToScreenPoint(bottomRight);

			var result = new Rect
			(
				screenTopLeft,
				screenBottomRight - screenTopLeft
			);

			return result;
		}
	}
}
