/*
 * Resolves the next daily reward into a list of reward items. It asks the daily rewards service
 * for the next day and reward index. A box index draws a pack through DrawRewardsFromBoxCommand,
 * seeded with that day, and a plain index yields its single item config. An empty result is logged
 * as an error but still passes through CalculateAvailableRewardItemCommand.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.dailyReward
{
    public class GetDailyRewardCommand : BaseCommand
    {
        [Inject]
        protected IDailyRewardsService _dailyRewardsService;

        [Inject]
        protected ConfigService _configService;


        public List<RewardItemConfig> Execute()
        {
            int dayNumber = _dailyRewardsService.GetNextRewardDay();
            DailyRewardConfig dailyRewardConfig = _configService.GetConfig<DailyRewardConfig>();

            List<RewardItemConfig> rewards = new List<RewardItemConfig>();

            // With no next reward index, returns the empty list at once, without logging or the
            // availability step.
            if(!_dailyRewardsService.TryGetNextRewardIndex(out DailyRewardIndex index))
            {
                return rewards;
            }

            if(index.isBox)
            {
                if(index.TryGetBoxConfig(dailyRewardConfig, out DailyRewardBoxConfig boxConfig))
                {
                    rewards = _commandFactory.Get<DrawRewardsFromBoxCommand>().Execute(boxConfig, dayNumber);
                }
            }
            else
            {
                if (index.TryGetRewardItemConfig(dailyRewardConfig, out RewardItemConfig itemConfig))
                {
                    rewards.Add(itemConfig);
                }
            }

            // Covers a missing box or item config as well as a box draw that returned nothing.
            if (rewards.Count == 0)
            {
                SBDebug.LogError(
                    "Tried to get today's daily reward but found nothing",
                    $"Cycle index {index.cycleIndex} item index {index.itemIndex} which should {(!index.isBox ? "not be a box " : "be a box")}"
                );
            }

            CalculateAvailableRewardItemCommand calculateAvailableRewardItemCommand =
                _commandFactory.Get<CalculateAvailableRewardItemCommand>();

            // Every path after the early return ends here, including one with an empty list.
            return calculateAvailableRewardItemCommand.Execute(rewards);
        }
    }
}
