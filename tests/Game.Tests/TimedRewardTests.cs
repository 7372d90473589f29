/*
 * Follows one timed fireball reward through a mocked clock. Claims go through
 * ClaimRewardItemCommand, and each LevelStart call builds a new gameplay snapshot from the timed
 * reward service, so every check sees the reward state at the clock's current time.
 */
using System;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using Xunit;

namespace Game.Tests
{
    /// <summary>A free booster claimed for a time, as each level's start takes it from the timed reward service.</summary>
    [Collection("engine")]
    public class TimedRewardTests
    {
        [Fact]
        public void ClaimedFreeBoosterIsInEveryLevelStartedBeforeItsEndTimeAndInNoneAfter()
        {
            UserDataTests.FreshDevice();
            // Bound as IDateTimeService below, so SetNow sets the time that both the claims and
            // the checks see.
            var clock = new MockDateTimeService();
            var start = new DateTime(2026, 3, 2, 12, 0, 0, DateTimeKind.Utc);
            clock.SetNow(start);
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(clock);
                injector.Bind(new FeatureFlags());
                injector.Bind<ITimedRewardService>(new TimedRewardService());
                injector.Bind(new TimedRewardsGameplaySnapshotModel());
            });
            UserDataTests.Load(context);
            var commands = context.injector.GetInstance<CommandFactory>();
            TimedRewardsGameplaySnapshotModel LevelStart() => commands.Get<InitializeTimedRewardsGameplaySnapshotModelCommand>().Execute(new GameplayStartParameters());
            void Claim(int minutes)
            {
                var tracking = new ClaimRewardItemTrackingData();
                commands.Get<ClaimRewardItemCommand>().Execute(new RewardItemConfig(RewardItemType.TimedRewardBoosterFireball, minutes), "ad_wheel", "", false, ref tracking);
            }

            Assert.False(LevelStart().HasActiveBoosterReward(BoostType.Fireball));

            // 30 free minutes of fireball; 30 more claimed 10 minutes later run on from the first end time.
            Claim(30);
            clock.SetNow(start.AddMinutes(10));
            // Stacks onto the running reward: its end moves from start+30 to start+60, not to
            // start+40, which ten minutes plus thirty would give.
            Claim(30);
            Assert.True(LevelStart().HasActiveBoosterReward(BoostType.Fireball));
            // Only the claimed booster type becomes active.
            Assert.False(LevelStart().HasActiveBoosterReward(BoostType.BombRush));
            clock.SetNow(start.AddMinutes(60).AddSeconds(-1));
            Assert.True(LevelStart().HasActiveBoosterReward(BoostType.Fireball));

            // From its end time on, no level gets it.
            clock.SetNow(start.AddMinutes(60));
            // At exactly start+60 the reward is gone, so the end time itself is excluded, and the
            // service then holds no active reward at all.
            Assert.False(LevelStart().HasActiveBoosterReward(BoostType.Fireball));
            Assert.False(context.injector.GetInstance<ITimedRewardService>().HasAnyActiveReward());
        }
    }
}
