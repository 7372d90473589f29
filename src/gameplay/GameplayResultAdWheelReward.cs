/*
 * One flag per reward kind an ad wheel result can touch: coins, piggy coins, competition reward,
 * and common, rare and epic resources.
 */
namespace fenlevio.gameplay
{
    public struct GameplayResultAdWheelReward
    {
        /// <summary>
        /// The six flags line up with the six position and animation pairs of
        /// IDoubleRewardItemContainer.
        /// </summary>
        public bool coins;
        public bool piggyCoins;
        public bool competitionReward;
        public bool commonResource;
        public bool rareResource;
        public bool epicResource;
    }
}
