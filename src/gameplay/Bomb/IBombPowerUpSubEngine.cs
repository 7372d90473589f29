using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.Bomb
{
	/// <summary>
	/// I bomb power up sub engine.
	/// </summary>
	/// <description>
	/// Manages the PowerUp state in CollectionData.
	/// </description>
	public interface IBombPowerUpSubEngine : IBaseEngine, IInjectable
	{
		/// <summary>
		/// Plays the PreExplosion animation.
		/// </summary>
		/// <returns>The pre explosion.</returns>
		/// <param name="bombPowerUpData">Bomb power up data.</param>
		Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData);
		/// <summary>
		/// Plays the Explosion animation.
		/// </summary>
		/// <returns>The explosion.</returns>
		/// <param name="bombPowerUpData">Bomb power up data.</param>
		Coroutine PlayExplosion(BombPowerUpData bombPowerUpData);
	}
}
