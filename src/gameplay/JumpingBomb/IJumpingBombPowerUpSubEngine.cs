using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.JumpingBomb
{
	/// <summary>
	/// I jumping bomb power up sub engine.
	/// </summary>
	/// <description>
	/// Manages the PowerUp state in CollectionData.
	/// </description>
	public interface IJumpingBombPowerUpSubEngine : IBaseEngine, IInjectable
	{
		/// <summary>
		/// Plays the launch until collision animation.
		/// </summary>
		/// <returns>The launch until collision.</returns>
		/// <param name="jumpingBombPowerUpData">Jumping bomb power up data.</param>
		Coroutine PlayLaunchUntilCollision(JumpingBombPowerUpData jumpingBombPowerUpData);
		/// <summary>
		/// Plays the explosion animation.
		/// </summary>
		/// <returns>The explosion.</returns>
		/// <param name="jumpingBombPowerUpData">Jumping bomb power up data.</param>
		Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData);
		/// <summary>
		/// Expires the jumping bomb.
		/// </summary>
		/// <param name="jumpingBombPowerUpData">Jumping bomb power up data.</param>
		void ExpireJumpingBomb(JumpingBombPowerUpData jumpingBombPowerUpData);
	}
}
