/*
 * Declares a read view of lives: the current count, the at-risk state and when it was set, the
 * next increment time, and the unlimited lives end time. It also covers the extended lives
 * purchase flag and the next daily video ad reset.
 */
using System;

namespace fenlevio.application
{
    public interface ILivesModelReadonly
    {
        int GetLives();
        bool IsAtRiskOfLosingLife();
        DateTime GetTimeLifeMarkedAtRisk();
        DateTime GetNextIncrementTime();
        DateTime GetUnlimitedLivesEndTime();
        bool GetHasBoughtExtendedLives();
        DateTime GetNextDailyVideoAdResetTime();
    }
}
