/*
 * Plain data pair linking a RewardItemBehaviour to its RewardItemType.
 */
using fenlevio.application;

namespace fenlevio.city
{
        public class RewardSlot
        {
                public RewardItemBehaviour item;
                public RewardItemType type;
        }
}
