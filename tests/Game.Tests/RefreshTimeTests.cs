/*
 * Checks that NextRefreshTime moves to the next day once the refresh time is reached.
 */
using System;
using fenlevio;
using Xunit;

namespace Game.Tests
{
    public class RefreshTimeTests
    {
        [Fact]
        public void RefreshTimeRollsToTheNextDayOnceReached()
        {
            Assert.Equal(new DateTime(2026, 5, 2, 9, 0, 0), RefreshTimeHelper.NextRefreshTime(new DateTime(2026, 5, 1, 9, 0, 0), 9));
            // 08:59:59 is before 09:30, so the result stays on the same day.
            Assert.Equal(new DateTime(2026, 5, 1, 9, 30, 0), RefreshTimeHelper.NextRefreshTime(new DateTime(2026, 5, 1, 8, 59, 59), 9, 30));
        }
    }
}
