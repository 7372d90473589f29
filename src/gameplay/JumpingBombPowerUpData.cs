/*
 * Jumping bomb power-up data that creates its own PowerUpData of type JumpingBomb and holds the
 * direction of its first jump.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
	public class JumpingBombPowerUpData : IPowerUpData
	{
		public Vector2 initialJumpForceDirection;
		public PowerUpData PowerUpData { get; private set; }
		public JumpingBombPowerUpData()
		{
			PowerUpData = new PowerUpData(this);
			PowerUpData.type		= config.PowerUpType.JumpingBomb;
		}
	}
}
