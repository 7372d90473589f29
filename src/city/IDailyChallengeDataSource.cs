/*
 * Supplies the time left in the daily challenge and a signal carrying TimeSpan ticks.
 */
using System;
using Alsanor.Signals;

namespace fenlevio.city
{
    public interface IDailyChallengeDataSource
    {
        TimeSpan GetDailyChallengeTimeLeft();
        Signal<TimeSpan> GetTickDailyChallengeSignal();
    }
}
