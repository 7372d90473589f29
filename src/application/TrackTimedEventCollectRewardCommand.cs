/*
 * Tracks a reward collection for a timed event with the "collect_reward" action. It sends the
 * count of each kind of claimed item. For competitions it also sends the player's rank, score and
 * score differences as extra parameters.
 */
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackTimedEventCollectRewardCommand : BaseTrackTimedEventActionCommand
    {
        /// <summary>
        /// Competition-only result data; every field starts at 0. When no instance is passed, the
        /// comp_ keys are left out.
        /// </summary>
        public class CompetitionResultTrackingData
        {
            public int rank = 0;
            public int score = 0;
            public int upDifference = 0;
            public int downDifference = 0;
            
            public CompetitionResultTrackingData()
            {}
        }

        public TrackTimedEventCollectRewardCommand()
        {
        }

        /// <summary>
        /// rewardLevelNumber is sent unchanged under "r_idx".
        /// </summary>
        public void Execute(string rewardLevelNumber, ClaimRewardItemTrackingData trackingData,
            TimedEvent timedEvent, CompetitionResultTrackingData competitionData = null)
        {
            var extraParameters = new Dictionary<string, object>();
            extraParameters["r_idx"] = rewardLevelNumber;
            extraParameters["n_ulive"] = trackingData.unlimited_lives;
            extraParameters["nb1"] = trackingData.boost_hinge;
            extraParameters["nb2"] = trackingData.boost_fireball;
            extraParameters["nb3"] = trackingData.boost_bomb;
            extraParameters["nc"] = trackingData.coins;
            extraParameters["n_cust"] = trackingData.customization_items;

            if (competitionData != null)
            {
                extraParameters["comp_r"] = competitionData.rank;
                extraParameters["comp_s"] = competitionData.score;
                extraParameters["comp_sd_up"] = competitionData.upDifference;
                extraParameters["comp_sd_down"] = competitionData.downDifference;
            }
            
            TrackAction(timedEvent, "collect_reward", extraParameters);
        }
    }
}
