/*
 * Fire bomb power-up: activation as a coroutine, plus adding a burning effect to a bubble from a
 * burn origin and removing it again through the same effect data.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFireBombPowerUpSubEngine : IBaseEngine, IInjectable
    {
        Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData);
        void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin);
        void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData);
    }
}
