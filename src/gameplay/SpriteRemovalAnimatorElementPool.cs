/*
 * Pool type for sprite removal elements, which SpriteRemovalAnimatorBehaviour uses.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpriteRemovalAnimatorElementPool : BehaviourPool<SpriteRemovalAnimatorElementBehaviour>
    {
    }
}
