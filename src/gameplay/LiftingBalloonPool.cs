/*
 * Pool of lifting balloon components; all pooling behaviour comes from the generic BehaviourPool
 * base.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class LiftingBalloonPool : BehaviourPool<LiftingBalloonBehaviour>
    {

    }
}
