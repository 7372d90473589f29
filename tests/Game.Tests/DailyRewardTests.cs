using System;
using System.IO;
using fenlevio;
using fenlevio.application;
using fenlevio.dailyReward;
using fenlevio.foundation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 10: the daily reward, claimed as TryShowDailyRewardDialogCommand claims it, once a day (the dialog itself is still out of the build).</summary>
    [Collection("engine")]
    public class DailyRewardTests
    {
        const string Balancing = @"{""DailyRewardConfig"":{
            ""cycles"":[{""rewards"":[{""type"":""Coins"",""amount"":100},{""type"":""Coins"",""amount"":200}],""boxId"":""chest""}],
            ""boxes"":{""chest"":{""weightedRewardPacks"":[{""weight"":1,""rewards"":[{""type"":""Coins"",""amount"":500}]}]}}}}";

        [Fact]
        public void DailyRewardIsClaimedOnceADayThroughItsCycleUpToTheBoxAndOnlyWithTheFeatureOn()
        {
            UserDataTests.FreshDevice();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "balancing.json"), Balancing);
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

            // The first eligible day only starts the streak; then the cycle's days, its box, and round again.
            int[] paid = { 0, 100, 200, 500, 100 };
            for (int i = 0; i < paid.Length; i++)
            {
                Assert.True(service.IsEligible());
                Assert.Equal(paid[i], Claim());
                clock.SetServerTime(day.AddHours(6));
                Assert.False(service.IsEligible());
                day = day.AddDays(1);
                clock.SetNow(day);
                clock.SetServerTime(day);
            }
        }
    }
}
