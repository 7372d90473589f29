/*
 * Declares stored daily reward state: the last claim time on the server clock and a day counter.
 */
using System;

namespace fenlevio.application
{
    public interface IDailyRewardsInventoryReadonly
    {
        DateTime GetLastClaimServerTime();
        int GetDayCounter();
    }
}
