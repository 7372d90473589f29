// Stand-in for the maker's time utility (Alsanor.Core.Utilities.Time): the machine's clock in Unix seconds.
using System;

namespace Alsanor.Core.Utilities
{
    public static class Time
    {
        public static int EpochTime()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
