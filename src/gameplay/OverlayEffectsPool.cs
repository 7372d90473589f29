/*
 * Pool for overlay effects that stamps each spawned instance with this pool as its origin. Spawn
 * hides the base method with new, so only calls made through this type set the origin.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class OverlayEffectsPool : BaseBehaviourPool<BaseOverlayEffectBehaviour>
    {
        public new BaseOverlayEffectBehaviour Spawn(Transform parent = null)
        {
            BaseOverlayEffectBehaviour instance = SpawnInternal(parent);
            instance.originatingPool = this;
            return instance;
        }
    }
}
