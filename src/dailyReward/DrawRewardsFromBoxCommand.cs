/*
 * Picks one weighted reward pack from a daily reward box. A number between 0 and the sum of the
 * weights is seeded from the authenticated user ID and the day number. It is walked through the
 * packs in order, subtracting each weight until one fits. The global Unity random state is saved
 * and restored, so the seeded draw leaves other random use undisturbed.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.dailyReward
{
    public class DrawRewardsFromBoxCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        public List<RewardItemConfig> Execute(DailyRewardBoxConfig boxConfig, int dayNumber)
        {
            float sum = boxConfig.GetSumOfWeights();
            float randomNumber = GetRandomNumber(sum, dayNumber);

            List<RewardPackWeightPairConfig> weightPairs = boxConfig.weightedRewardPacks;

            for (int i = 0; i < weightPairs.Count; i++)
            {
                var weight = weightPairs[i].weight;
                // Example with weights 2, 3, 5 and the number 4.1: 4.1 > 2, so it becomes 2.1, and
                // 2.1 <= 3 picks the second pack.
                if (randomNumber <= weight)
                {
                    return boxConfig.weightedRewardPacks[i].rewards;
                }

                randomNumber -= weight;
            }

            SBDebug.LogWarning("No weighted reward packs in DailyRewardBoxConfig");
            // Reached when the loop picks no pack, for example when the list is empty.
            return new List<RewardItemConfig>();
        }

        /// <summary>
        /// Generates a Namespaced random number that is sepcific for a certain user and certain boxes
        /// </summary>
        /// <param name="totalWeight">the sum of all weights</param>
        /// <param name="dayNumber">the number of the day</param>
        /// <returns>a random number</returns>
        private float GetRandomNumber(float totalWeight, int dayNumber)
        {
            Random.State previousState = Random.state;
            // Without an authenticated user the seed stays 1, so all such players draw the same
            // pack on a given day.
            int seed = 1;

            if (Alsanor.Services.SBS.IsInitialized && Alsanor.Services.SBS.Authentication.IsAuthenticated())
            {
                seed = Alsanor.Services.SBS.Authentication.GetUserContext().user_id.GetHashCode();
            }
            // Multiplying by the day gives a different seed each day; day 0 gives seed 0 for every
            // user.
            seed = seed * dayNumber;
            Random.InitState(seed);

            // The float overload can return totalWeight itself, and the <= test still lets the
            // last pack catch it.
            float number = Random.Range(0, totalWeight);

            Random.state = previousState;
            return number;
        }
    }
}
