/*
 * Pool of reusable bomb rush target behaviours, adding nothing to BehaviourPool.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class BombRushTargetPool : BehaviourPool<BombRushTargetBehaviour> 
  {
    
  }
}
