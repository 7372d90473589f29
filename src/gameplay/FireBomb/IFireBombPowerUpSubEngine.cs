using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.FireBomb
{
	/// <summary>
	/// I fire bomb power up sub engine.
	/// </summary>
	/// <description>
	/// Manages the PowerUp state in CollectionData.
	/// </description>
	public interface IFireBombPowerUpSubEngine : IBaseEngine, IInjectable
	{
		/// <summary>
		/// Plays the activation animation.
		/// </summary>
		/// <returns>The activation.</returns>
		/// <param name="fireBombPowerUpData">Fire bomb power up data.</param>
		Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData);
		/// <summary>
		/// Adds the burning effect to bubble.
		/// </summary>
		/// <param name="effectData">Effect data.</param>
		/// <param name="burnOrigin">Burn origin.</param>
		void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin);
		/// <summary>
		/// Removes the burning effect from bubble.
		/// </summary>
		/// <param name="effectData">Effect data.</param>
		void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData);
	}
}
