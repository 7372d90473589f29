/*
 * Holds a reference to the reward item shown for a jackpot.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class AdWheelJackpotRewardContainerBehaviour : MonoBehaviour
    {
        public SpinningWheelRewardItemBehaviour rewardItem;
    }
}
