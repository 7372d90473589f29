/*
 * Grants ad-wheel rewards to the player and tallies how much of each kind was given into an
 * AdWheelDelta for tracking. Each reward goes to the store for its kind: resources to the current
 * city's progress, boosts and coins to the inventory, lives and unlimited-lives time through their
 * commands. Because the delta is passed by ref, several Execute calls can build up one running
 * total in the caller's struct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;


namespace fenlevio.city
{
    /// <summary>
    /// Per-kind totals of what the ad wheel granted; the counters start at zero and only grow.
    /// </summary>
    public struct AdWheelDelta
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

        /// <summary>
        /// Writes every counter under a short key, replacing any existing values under those keys.
        /// </summary>
        public void ApplyToTrackingData(Dictionary<String, object> data)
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
        }
    }

    public class AdWheelClaimRewardsCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        
        public void Execute(List<WheelRewardConfig> rewards, ref AdWheelDelta adWheelDeltas)
        {
            foreach (var reward in rewards)
            {
                // Rewards are granted one at a time in list order, each adding to the same delta.
                ClaimRewardCommand(reward, ref adWheelDeltas);
            }
        }

        public void Execute(WheelRewardConfig reward, ref AdWheelDelta adWheelDeltas)
        {
            ClaimRewardCommand(reward, ref adWheelDeltas);
        }

        private void ClaimRewardCommand(WheelRewardConfig reward, ref AdWheelDelta adWheelDeltas)
        {
            if (reward.IsRewardResource())
            {
                // The resource comes from the reward's ad-wheel mapping, and its amount, not
                // reward.amount, is what gets counted.
                var resource = reward.GetResourceRewardFromAdWheel();
                _userDataModel.ModifyProgress(new AwardGatheredResourcesTransaction(_userDataModel.GetProgress().GetWorldProgress().GetCurrentCity(), resource));
                // Resource types other than the three listed are still awarded but left out of the
                // delta.
                switch (resource.type)
                {
                    case Resource.Type.Common:
                        adWheelDeltas.resource1 += resource.amount;
                        break;
                    case Resource.Type.Rare:
                        adWheelDeltas.resource2 += resource.amount;
                        break;
                    case Resource.Type.Epic:
                        adWheelDeltas.resource3 += resource.amount;
                        break;
                }
            }
            else if (reward.IsRewardBoost())
            {
                var boostType = reward.GetBoostTypeForReward();
                _userDataModel.ModifyInventory(new BoostTransaction(boostType, reward.amount));

                // Boost types other than these three are still added to the inventory but not
                // counted.
                switch (boostType)
                {
                    case BoostType.RemoveHinge:
                        adWheelDeltas.boost_hinge += reward.amount;
                        break;
                    case BoostType.Fireball:
                        adWheelDeltas.boost_fireball += reward.amount;
                        break;
                    case BoostType.BombRush:
                        adWheelDeltas.boost_bomb += reward.amount;
                        break;
                }
            }
            else if (reward.IsRewardLives())
            {
                _commandFactory.Get<AddLivesCommand>().Execute(reward.amount);
                adWheelDeltas.lives += reward.amount;
            }
            else if (reward.IsRewardUnlimitedLives())
            {
                // The amount is read as minutes because TimeSpan takes hours, minutes and seconds;
                // an amount of 30 gives 30 minutes, and the same 30 is added to the
                // unlimited_lives counter.
                _commandFactory.Get<GiveUnlimitedLivesTimeCommand>().Execute(new TimeSpan(0, reward.amount, 0), "ad_wheel");
                adWheelDeltas.unlimited_lives += reward.amount;
            }
            else
            {
                // Any reward that is not a resource, boost, lives or unlimited lives is granted as
                // coins.
                _userDataModel.ModifyInventory(new CoinsTransaction(reward.amount));
                adWheelDeltas.coins += reward.amount;
            }
        }
    }
}
