/*
 * Declares a read view of a timed coffee rush. It covers whether one exists, its end and
 * qualification end times, beaten and last-seen level counts, the qualification reward state, a
 * risk flag and the rush id.
 */
using System;

namespace fenlevio.application
{
    public interface ICoffeeRushProgress
    {
        bool HasCoffeeRush();
        DateTime GetTimeOfCoffeeRushEnd();
        DateTime GetTimeOfCoffeeRushQualificationEnd();
        bool HasClaimedQualificationReward();
        int GetCoffeRushBeatenLevels();
        int GetLastSeenBeatenLevels();
        bool IsCoffeRushAtRisk();
        int GetCoffeeRushId();
    }
}
