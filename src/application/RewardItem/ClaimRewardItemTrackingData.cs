/*
 * Counts of claimed resources, boosts, coins, lives and customization items, copied into a
 * tracking event.
 */
using System.Collections.Generic;

namespace fenlevio.application.RewardItem
{
    public class ClaimRewardItemTrackingData
    {
        public int resource1;
        public int resource2;
        public int resource3;

        public int boost_hinge;
        public int boost_fireball;
        public int boost_bomb;

        public int coins;
        public int lives;
        public int unlimited_lives;
        public int customization_items;
        /// <summary>
        /// Writes every count into the caller's dictionary under short keys. Any existing values
        /// stored under those keys are overwritten.
        /// </summary>
        public void ApplyToTrackingData(Dictionary<string, object> data)
        {
            data["nr1"] = resource1;
            data["nr2"] = resource2;
            data["nr3"] = resource3;
            data["nb1"] = boost_hinge;
            data["nb2"] = boost_fireball;
            data["nb3"] = boost_bomb;
            data["nc"] = coins;
            data["nlive"] = lives;
            data["n_ulive"] = unlimited_lives;
            data["n_cust"] = customization_items;
        }
    }

}
