using System;
using System.IO;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 10: the city set up from its config on the local CDN, and its transactions, through the city's commands.</summary>
    [Collection("engine")]
    public class CityTests
    {
        /// <summary>The local CDN folder (stubs/cdn) of the checkout the tests were built from.</summary>
        internal static string CdnUrl()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "cdn"))) dir = dir.Parent;
            return new Uri(Path.Combine(dir.FullName, "stubs", "cdn") + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        /// <summary>A new user's city 1 set up as the city scene sets it up: content selected, then the city model from the city config.</summary>
        static Context City(MockDateTimeService clock)
        {
            UserDataTests.FreshDevice();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CdnUrl());
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(clock);
                injector.Bind(new ContentService());
                injector.Bind(new CityModel());
                injector.Bind(new FactoryResourceCalculator());
                injector.Bind<ITrackingService>(new GameObject("Tracking").AddComponent<TrackingService>());
                injector.Bind<ITimedEventsService>(new TimedEventsService());
                injector.Bind(new TimedEventsContentModel());
                injector.Bind(new FeatureFlags());
            });
            context.injector.GetInstance<ContentService>().Init();
            UserDataTests.Load(context);
            var commands = context.injector.GetInstance<CommandFactory>();
            commands.Get<SelectCurrentCityContentCommand>().Execute();
            commands.Get<LoadCityConfigAndSetupMetagameCommand>().Execute();
            return context;
        }

        static Func<bool> Done(Context context, Coroutine routine)
        {
            return EngineTests.Finished((CoroutineRunner)context.injector.GetInstance<ICoroutineRunner>(), routine);
        }

        [Fact]
        public void CityComesFromItsConfigAndALevelNodeGivesItsGameplayStartParameters()
        {
            var context = City(new MockDateTimeService());
            var city = context.injector.GetInstance<CityModel>();
            Assert.Equal(1, city.GetCityIndex());
            Assert.True(city.IsLevelUnlocked(new NodePath(1, 1, 1)));
            Assert.Equal(new NodePath(1, 1, 5), city.GetNextBlocker(new NodePath(1, 1, 1)));

            var start = context.injector.GetInstance<CommandFactory>().Get<CreateGameplayParametersCommand>().Execute(new TierPath(new NodePath(1, 1, 1), 1));
            Assert.Equal("L001_T1", start.levelName);
            Assert.Equal("01_SF_bg_01", start.backgroundId);
            Assert.Equal(new TierPath(new NodePath(1, 1, 1), 1), start.tierPath);
        }

        [Fact]
        public void BuiltFactoryFillsWithTimeUpToItsCapacityAndCollectingAndARestaurantClaimFillTheInventory()
        {
            var clock = new MockDateTimeService();
            clock.SetNow(new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc));
            var context = City(clock);
            var commands = context.injector.GetInstance<CommandFactory>();
            var user = context.injector.GetInstance<UserDataModel>();
            var tier = context.injector.GetInstance<ConfigService>().GetConfig<BalancingGeneralConfig>().GetFactoryUpgradeTier(0, Resource.Type.Common);
            var factory = new NodePath(1, 1, 3);
            var build = new BuildFactoryTransaction(clock, factory, context.injector.GetInstance<ConfigService>().GetConfig<BalancingGeneralConfig>(), Resource.Type.Common);
            user.ModifyProgress(build);
            Assert.Throws<UnityException>(() => user.ModifyProgress(build));

            // A day later the factory is full: collecting takes its capacity.
            int common = user.GetProgress().GetCityProgress(1).GetResources().GetAmountOfType(Resource.Type.Common);
            clock.SetNow(clock.Now(DateTimeType.Utc).AddDays(1));
            var collect = commands.Get<CollectFactoryResourcesCommand>();
            Assert.True(PlayerLoop.RunUntil(Done(context, collect.ExecuteAsync(factory)), 3));
            Assert.Equal(common + tier.capacity, user.GetProgress().GetCityProgress(1).GetResources().GetAmountOfType(Resource.Type.Common));
            Assert.Equal(tier.capacity, collect.netResources.GetAmountOfType(Resource.Type.Common));

            // Collected again at once, it is empty.
            var again = commands.Get<CollectFactoryResourcesCommand>();
            Assert.True(PlayerLoop.RunUntil(Done(context, again.ExecuteAsync(factory)), 3));
            Assert.Equal(0, again.netResources.GetAmountOfType(Resource.Type.Common));

            // The restaurant's claim pays its coins and resources from the city config.
            int coins = user.GetInventory().GetCoins();
            var claim = commands.Get<ClaimRestaurantRewardsCommand>();
            Assert.True(PlayerLoop.RunUntil(Done(context, claim.ExecuteAsync(new NodePath(1, 1, 2))), 3));
            Assert.Equal(coins + 50, user.GetInventory().GetCoins());
            Assert.Equal(10, claim.netResources.GetAmountOfType(Resource.Type.Common));
        }
    }
}
