/*
 * Declares an injectable daily rewards service with an eligibility check and the next reward day.
 * The next reward index comes through an out parameter next to a bool result.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IDailyRewardsService : IInjectable
    {
        bool IsEligible();
        bool TryGetNextRewardIndex(out DailyRewardIndex dailyRewardIndex);
        int GetNextRewardDay();
    }
}
