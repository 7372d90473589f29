/*
 * Lists two obstacle kinds, with Generic as the default zero value.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public enum ShotBubbleObstacleType
	{
		Generic,
		Metal
	}
}
