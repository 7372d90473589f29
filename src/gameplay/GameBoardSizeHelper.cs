/*
 * Keeps effects inside a rectangular board centred on this object's transform, and tilts them by
 * their horizontal position. gameBoardSize holds the board's full width and height in world units,
 * so both methods work from half of it.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class GameBoardSizeHelper : MonoBehaviour
	{
		public Vector2 gameBoardSize;

		/// <summary>
		/// Each axis is clamped to the centre plus or minus half the board, shrunk by the padding
		/// and by half the effect size. For example, a board 10 wide centred at x = 0, an effect 2
		/// wide and padding 1 give x in [-3, 3].
		/// </summary>
		public Vector3 GetClampedPositionInView(Vector2 effectSize, Vector3 position, Vector2 padding = default(Vector2))
		{
			Vector2 effectHalfSize = effectSize / 2f;
			float halfWidth = gameBoardSize.x / 2f;
			float centerX = transform.position.x;
			position.x = Mathf.Clamp(position.x, centerX - halfWidth + padding.x + effectHalfSize.x, centerX + halfWidth - padding.x - effectHalfSize.x);
			float halfHeight = gameBoardSize.y / 2f;
			float centerY = transform.position.y;
			position.y = Mathf.Clamp(position.y, centerY - halfHeight + padding.y + effectHalfSize.y, centerY + halfHeight - padding.y - effectHalfSize.y);
			return position;
		}

		public float GetTiltDependingOnPos(Vector2 effectSize, Vector3 pos)
		{
			var distanceTotal = gameBoardSize.x / 2 - effectSize.x / 2;
			var centerX = transform.position.x;
			var posMax = centerX + distanceTotal;
			var posMin = centerX - distanceTotal;
			// Maps x linearly from +15 at the left edge to -15 at the right edge. For example,
			// board width 10 and effect width 2 give edges of -4 and 4, so x = 0 yields 0 and x =
			// -4 yields 15. Lerp clamps its factor, so positions past the edges stay at ±15.
			return Mathf.Lerp(15f, -15f, (pos.x - posMin) / (posMax - posMin));
		}
	}
}
