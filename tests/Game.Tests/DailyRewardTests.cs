using System;
using fenlevio;
using fenlevio.application;
using fenlevio.dailyReward;
using fenlevio.foundation;
using Xunit;

namespace Game.Tests
{
    /// <summary>The daily reward of the bundled config, claimed as TryShowDailyRewardDialogCommand claims it, once a day.</summary>
    [Collection("engine")]
    public class DailyRewardTests
    {
        [Fact]
        public void DailyRewardIsClaimedOnceADayThroughItsCycleUpToTheBoxAndOnlyWithTheFeatureOn()
        {
            // The bundled config's cycle: 50 coins, a remove-hinge boost, 100 coins, a fireball boost, then its chest.
            UserDataTests.FreshDevice();
            var clock = new MockDateTimeService();
            var flags = new FeatureFlags();
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(clock);
                injector.Bind(flags);
                injector.Bind<IDailyRewardsService>(new DailyRewardsService());
            });
            var user = UserDataTests.Load(context);
            var commands = context.injector.GetInstance<CommandFactory>();
            var service = context.injector.GetInstance<IDailyRewardsService>();

            int Claim()
            {
                int before = user.GetInventory().GetCoins();
                if (service.GetNextRewardDay() <= 0)
                {
                    commands.Get<AdvanceDailyRewardProgressCommand>().Execute();
                    return 0;
                }
                var rewards = commands.Get<GetDailyRewardCommand>().Execute();
                var deltas = new ClaimRewardItemTrackingData();
                commands.Get<ClaimRewardItemCommand>().Execute(rewards, "daily_login_bonus", service.GetNextRewardDay().ToString(), false, ref deltas);
                commands.Get<AdvanceDailyRewardProgressCommand>().Execute();
                return user.GetInventory().GetCoins() - before;
            }

            // No server time yet, then the feature off: not eligible.
            Assert.False(service.IsEligible());
            var day = new DateTime(2026, 3, 2, 12, 0, 0, DateTimeKind.Utc);
            clock.SetNow(day);
            clock.SetServerTime(day);
            Assert.False(service.IsEligible());
            flags.dailyReward = true;

            // The first eligible day only starts the streak; then the cycle's days, its box (either pack pays coins), and round again.
            int[] paid = { 0, 50, 0, 100, 0, -1, 50 };
            for (int i = 0; i < paid.Length; i++)
            {
                Assert.True(service.IsEligible());
                int got = Claim();
                if (paid[i] < 0) Assert.Contains(got, new[] { 150, 200 });
                else Assert.Equal(paid[i], got);
                clock.SetServerTime(day.AddHours(6));
                Assert.False(service.IsEligible());
                day = day.AddDays(1);
                clock.SetNow(day);
                clock.SetServerTime(day);
            }
            Assert.Equal(1, user.GetInventory().GetBoostAmount(fenlevio.gameplay.BoostType.RemoveHinge));
            Assert.Equal(1, user.GetInventory().GetBoostAmount(fenlevio.gameplay.BoostType.Fireball));
        }
    }
}
