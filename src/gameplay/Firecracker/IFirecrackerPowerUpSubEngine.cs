using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.Firecracker
{
	/// <summary>
	/// I firecracker power up sub engine.
	/// </summary>
	/// <description>
	/// Manages the PowerUp state in CollectionData.
	/// </description>
	public interface IFirecrackerPowerUpSubEngine : IBaseEngine, IInjectable
	{
		/// <summary>
		/// Plays the launch until collision animation.
		/// </summary>
		/// <returns>The launch until collision.</returns>
		/// <param name="firecrackerPowerUpData">Firecracker power up data.</param>
		Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData);
		/// <summary>
		/// Plays the explosion animation.
		/// </summary>
		/// <returns>The explosion.</returns>
		/// <param name="firecrackerPowerUpData">Firecracker power up data.</param>
		Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData);
		/// <summary>
		/// Expires the firecracker.
		/// </summary>
		/// <param name="firecrackerPowerUpData">Firecracker power up data.</param>
		void ExpireFirecracker(FirecrackerPowerUpData firecrackerPowerUpData);
	}
}
