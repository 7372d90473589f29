/*
 * Groups the bubble, direction, origin and launch position for spawning a power-up.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class PowerUpSpawningLocationVO 
	{
		public BubbleData bubble;
		public PowerUpSpawningDirection direction;
		public PowerUpSpawningOrigin origin;
		public Vector3 launchPosition;
	}
}
