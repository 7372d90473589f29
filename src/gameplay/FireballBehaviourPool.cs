/*
 * Reusable fireball pool, with all of its behaviour inherited from BehaviourPool.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireballBehaviourPool : BehaviourPool<FireballBehaviour>
    {

    }
}
