/*
 * Engine contract for one-shot gameplay effects: bubble flashes and delayed explosions at a
 * position and rotation, hinge drops and throws, power-up spawns and special bubble explosions.
 * Each returns a Coroutine that callers can yield on.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IOverlayEffectsEngine : IBaseEngine, IInjectable
    {
        Coroutine FlashBubble(BubbleColor color, Vector2 position, Quaternion rotation);
        Coroutine ExplodeBubble(BubbleColor color, Vector2 position, Quaternion rotation, float delay);
        Coroutine DropHinge(Vector2 position);
        Coroutine SpawnPowerUp(Vector2 position);
        Coroutine ExplodeIronBubble(Vector2 position);
        Coroutine ThrowHinge(Vector2 origin, BubbleData target);
        Coroutine ExplodeStickyBubble(Vector2 position);
        Coroutine ExplodeShelledBubble(ShelledBubbleData shelledBubbleData);
        Coroutine ExplodeSlidingHinge(Vector2 position);
    }
}
