/*
 * Behaviour data for a fire bomb burning effect, holding its bubble.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class FireBombBurningEffectData : BehaviourData<FireBombBurningEffectBehaviour> 
    {
        public BubbleData bubbleData;
    }
}
