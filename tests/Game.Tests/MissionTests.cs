/*
 * Drives a launched city's daily challenge and its beat-every-level badge through their commands,
 * and checks the hinge-remover boosts each one pays. User data, feature flags and config come from
 * the application context, while commands and the coroutine runner come from the city context. The
 * daily challenge test beats levels, unlocks the features, completes every remaining node, then
 * runs the completion command and clicks the reward dialog's claim button when it shows. The badge
 * test beats each level node of the city at its first tier, refreshes the missions and claims the
 * badge twice.
 */
using System;
using System.Linq;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The daily challenge and the city badges of the missions, in a launched city.</summary>
    [Collection("engine")]
    public class MissionTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void FinishedDailyChallengePaysOnceAndAnExpiredOneDoesNot()
        {
            var app = SettingsTests.City();
            var city = LaunchTests.ContextOf<CityContextBootstrap>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var user = app.injector.GetInstance<UserDataModel>();
            // Called anew at each check, so every assert sees the inventory's current challenge
            // after a refresh.
            Func<IDailyChallengeInventoryReadonly> challenge = () => user.GetInventory().GetDailyChallengeInventory();
            var runner = (CoroutineRunner)city.injector.GetInstance<ICoroutineRunner>();

            // The daily challenge as the server turns it on (it stands in for quests), from the bundled config: its levels
            // among those unlocked, its reward a boost the player has (hinge removers only here).
            var flags = app.injector.GetInstance<FeatureFlags>();
            flags.dailyChallenge = true;
            flags.quests = false;
            var config = app.injector.GetInstance<ConfigService>().GetConfig<DailyChallengeConfig>();
            // Marks levels 2 through levelsRequired as beaten; with a levelsRequired of 3, that is
            // levels 2 and 3.
            for (int level = 2; level <= config.levelsRequired; level++)
                commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, level), new LevelProgress(1, 100));
            commands.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.DAILY_CHALLENGE);
            commands.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.REMOVE_HINGE_BOOST);
            // Single throws unless exactly one possible reward is a hinge remover, and its count
            // is what one payout adds.
            int reward = config.possibleRewards.Single(r => r.boostType == BoostType.RemoveHinge).count;

            int Finish()
            {
                commands.Get<RefreshDailyChallengeModelCommand>().Execute();
                Assert.Equal(config.levelsRequired, challenge().GetRemainingNodes().Count);
                // ToArray takes a copy first, because completing a node removes it from the
                // remaining set, as the Assert.Empty below checks.
                foreach (var node in challenge().GetRemainingNodes().ToArray())
                    commands.Get<DailyChallengeLevelCompleteCommand>().Execute(node, "round");
                Assert.Empty(challenge().GetRemainingNodes());
                return user.GetInventory().GetBoostAmount(BoostType.RemoveHinge);
            }

            int HandleIfComplete()
            {
                var done = EngineTests.Finished(runner, commands.Get<DailyChallengeHandleIfCompleteCommand>().ExecuteAsync());
                // Stops waiting as soon as the command ends by itself, or when the reward dialog
                // is shown with its claim button usable.
                PlayerLoop.RunUntil(() => done() || UnityEngine.Object.FindObjectOfType<DailyChallengeRewardDialogRoot>() is { DidAppear: true } d && d.claimButton.interactable, 60 * 30);
                var dialog = UnityEngine.Object.FindObjectOfType<DailyChallengeRewardDialogRoot>();
                // When no dialog shows, the command is left to end on its own.
                if (dialog != null) EventSystem.Click(dialog.claimButton.gameObject);
                Assert.True(PlayerLoop.RunUntil(done, 60 * 30), "the daily challenge's completion did not end");
                return user.GetInventory().GetBoostAmount(BoostType.RemoveHinge);
            }

            // Its levels beaten, the city pays the challenge's reward once.
            int boosts = Finish();
            Assert.Equal(boosts + reward, HandleIfComplete());
            // A second run on the same finished challenge adds nothing.
            Assert.Equal(boosts + reward, HandleIfComplete());

            // The next day's challenge, finished but past its time, pays nothing.
            user.ModifyInventory(new SetDailyChallengeRefreshTimeTransaction(DateTime.Now.AddMinutes(-1)));
            boosts = Finish();
            // Set in the past again after finishing, so the finished challenge has expired by the
            // time its completion is handled.
            user.ModifyInventory(new SetDailyChallengeRefreshTimeTransaction(DateTime.Now.AddMinutes(-1)));
            Assert.Equal(boosts, HandleIfComplete());
        }

        [Fact]
        public void BadgeForBeatingEveryLevelCompletesWithTheLastLevelAndItsRewardIsClaimedOnce()
        {
            var app = SettingsTests.City();
            var city = LaunchTests.ContextOf<CityContextBootstrap>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var user = app.injector.GetInstance<UserDataModel>();
            var missions = city.injector.GetInstance<MissionsModel>();
            commands.Get<UnlockFeatureCommand>().Execute(UnlockableFeatures.RECOMMENDED_MISSIONS);
            CityBadge Badge()
            {
                commands.Get<UpdateMissionsCommand>().Execute();
                // Single fails the test if the collection lacks the BeatAllTier1 badge or holds it
                // twice.
                return missions.cityBadgeCollection.badges.Single(b => b.type == CityBadge.Type.BeatAllTier1);
            }

            // Each of the city's levels beaten at its first tier completes the badge.
            var levels = city.injector.GetInstance<CityModel>().GetCityConfig().levelNodes;
            Assert.False(Badge().IsCompleted);
            foreach (var level in levels)
                commands.Get<SetLevelProgressCommand>().Execute(level.path, new LevelProgress(1, 100));
            var badge = Badge();
            Assert.True(badge.IsCompleted);
            // needed counts one per level node, so the badge completes only with the last level
            // beaten.
            Assert.Equal(levels.Count, badge.needed);

            // Claimed from the missions tab: its hinge remover once; a second claim gets nothing.
            int boosts = user.GetInventory().GetBoostAmount(BoostType.RemoveHinge);
            Assert.NotNull(commands.Get<ClaimCityBadgeRewardCommand>().Execute(badge));
            Assert.Equal(boosts + 1, user.GetInventory().GetBoostAmount(BoostType.RemoveHinge));
            Assert.True(user.GetProgress().GetCityProgress(1).GetMissionsProgress().GetCityBadgeProgress(badge.type).GetIsRewardClaimed());
            // A repeat claim returns null and leaves the boost count at one more than before.
            Assert.Null(commands.Get<ClaimCityBadgeRewardCommand>().Execute(badge));
            Assert.Equal(boosts + 1, user.GetInventory().GetBoostAmount(BoostType.RemoveHinge));
        }
    }
}
