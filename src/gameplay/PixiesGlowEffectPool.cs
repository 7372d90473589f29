/*
 * Pool of pixie glow effect behaviours that the pixies engine spawns from.
 */
using UnityEngine;
using fenlevio.foundation;
namespace fenlevio.gameplay
{
    public class PixiesGlowEffectPool : BehaviourPool<PixieGlowEffectBehaviour>
    {
    }
}
