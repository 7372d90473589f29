/*
 * Pool of PowerUpBehaviour instances, built on the notifying behaviour pool.
 */
using UnityEngine;

using fenlevio.foundation;

namespace fenlevio.gameplay
{    
    public class PowerUpsPool : NotifyingBehaviourPool<PowerUpBehaviour>
    {
        
    }
}
