/*
 * Object pool for CannonBubbleBehaviour instances, adding nothing to BehaviourPool.
 */
namespace fenlevio.gameplay
{
    using UnityEngine;
    using fenlevio.foundation;

    public class CannonBubblesPool : BehaviourPool<CannonBubbleBehaviour> {}
}
