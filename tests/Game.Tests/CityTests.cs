/*
 * Exercises the city layer on a context built by hand. A fresh device's user data gets a clock and
 * the content, CDN, timed-event and input-blocking services bound in. The city commands then run
 * in turn to select the current city's content and build the city model from its config on the
 * local stub CDN. Most tests call commands from the command factory and read the results off
 * UserDataModel, CityModel or a command's netResources. Asynchronous commands are pumped with
 * PlayerLoop until their coroutine ends. Two tests launch the real scenes through the LivesTests
 * and ShotTests helpers instead, and one wraps a minimal world hub context around the hand-built
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.worldhub;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The city set up from its config on the local CDN, and its transactions, through the city's commands.</summary>
    [Collection("engine")]
    public class CityTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>The local CDN folder (stubs/cdn) of the checkout the tests were built from.</summary>
        internal static string CdnUrl()
        {
            // Walks up from the folder of the test binaries until a parent holds stubs/cdn; if no
            // ancestor does, dir becomes null at the root and the loop throws a
            // NullReferenceException.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "cdn"))) dir = dir.Parent;
            // The trailing separator makes the file URI name a directory, so relative paths
            // resolved against it land inside cdn instead of replacing its last segment.
            return new Uri(Path.Combine(dir.FullName, "stubs", "cdn") + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        /// <summary>A new user's city 1 set up as the city scene sets it up: content selected, then the city model from the city config.</summary>
        static Context City(MockDateTimeService clock)
        {
            UserDataTests.FreshDevice();
            // Set before the context and its CDN service are created, so GAME_CDN_URL already
            // points at the stub folder when InitCDNCommand runs below.
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CdnUrl());
            // These bindings supply what the city commands ask the injector for. The given clock
            // lets tests move time, and the CDN and input blocker are added as components on new
            // GameObjects.
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(clock);
                injector.Bind(new ContentService());
                injector.Bind(new CityModel());
                injector.Bind(new FactoryResourceCalculator());
                injector.Bind<ITimedEventsService>(new TimedEventsService());
                injector.Bind(new TimedEventsContentModel());
                injector.Bind(new FeatureFlags());
                injector.Bind<ICDNService>(new GameObject("CDN").AddComponent<CDNService>());
                injector.Bind<IBlockInputEngine>(new GameObject("BlockInput").AddComponent<BlockInputEngine>());
            });
            // Runs in a fixed sequence: CDN init, content service init, user data load, then
            // content selection, then the city config and metagame setup, which fills the
            // CityModel the tests read.
            var commands = context.injector.GetInstance<CommandFactory>();
            commands.Get<InitCDNCommand>().Execute();
            context.injector.GetInstance<ContentService>().Init();
            UserDataTests.Load(context);
            commands.Get<SelectCurrentCityContentCommand>().Execute();
            commands.Get<LoadCityConfigAndSetupMetagameCommand>().Execute();
            return context;
        }

        /// <summary>
        /// Turns a started coroutine into a predicate for PlayerLoop.RunUntil. The cast needs the
        /// bound ICoroutineRunner to be the concrete CoroutineRunner, or it throws
        /// InvalidCastException.
        /// </summary>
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
            // A new user starts with the first level of city 1 unlocked, and the stub config puts
            // the next blocker after it at node 5.
            Assert.True(city.IsLevelUnlocked(new NodePath(1, 1, 1)));
            Assert.Equal(new NodePath(1, 1, 5), city.GetNextBlocker(new NodePath(1, 1, 1)));

            // Tier 1 of node 1-1-1 resolves through the city config to level H001_T1 on background
            // 01_SF_bg_01, and the tier path comes back unchanged.
            var start = context.injector.GetInstance<CommandFactory>().Get<CreateGameplayParametersCommand>().Execute(new TierPath(new NodePath(1, 1, 1), 1));
            Assert.Equal("H001_T1", start.levelName);
            Assert.Equal("01_SF_bg_01", start.backgroundId);
            Assert.Equal(new TierPath(new NodePath(1, 1, 1), 1), start.tierPath);
        }

        [Fact]
        public void LevelAfterTheFirstStartsFromTheCitysStartLevelDialog()
        {
            // A player who has beaten the first level, in the content server's city 1 (set once the player is saved).
            LivesTests.SavePlayer();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CdnUrl());
            PlayerLoop.Reset();
            var city = LivesTests.OpenCity();

            // Level 2 selected on the map opens its start dialog; its play button starts the level's round.
            city.injector.GetInstance<ICityEngine>().LevelSelectedSignal.Dispatch(new NodePath(1, 1, 2));
            // Shown returns the dialog only once its DidAppear holds, so the play button is
            // clicked on a dialog that has finished appearing.
            var dialog = ShotTests.Shown<CityStartLevelImprovedDialogRoot>(r => r.DidAppear);
            Assert.True(EventSystem.Click(dialog.playButton.gameObject));
            ShotTests.Shown<GameplayObjectiveDialogRoot>(r => r.DidAppear);
            // Looked up only after the objective dialog has shown, by which time the gameplay
            // scene's context and its LevelModel exist.
            var level = LaunchTests.ContextOf<GameplayContextBootstrap>().injector.GetInstance<LevelModel>();
            // Node 1-1-2 at tier 1 maps to B002_T1 in the stub city config, a different naming
            // than the first level's H001_T1.
            Assert.Equal("B002_T1", level.gameplayParameters.levelName);
            Assert.NotEmpty(level.gridNodeList);
        }

        [Fact]
        public void BuiltFactoryFillsWithTimeUpToItsCapacityAndCollectingAndARestaurantClaimFillTheInventory()
        {
            var clock = new MockDateTimeService();
            clock.SetNow(new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc));
            var context = City(clock);
            var commands = context.injector.GetInstance<CommandFactory>();
            var user = context.injector.GetInstance<UserDataModel>();
            // Tier 0 of a common-resource factory; its capacity is the most one collection can
            // return.
            var tier = context.injector.GetInstance<ConfigService>().GetConfig<BalancingGeneralConfig>().GetFactoryUpgradeTier(0, Resource.Type.Common);
            var factory = new NodePath(1, 1, 3);
            var build = new BuildFactoryTransaction(clock, factory, context.injector.GetInstance<ConfigService>().GetConfig<BalancingGeneralConfig>(), Resource.Type.Common);
            user.ModifyProgress(build);
            // The transaction is applied a second time to the same node, which must throw rather
            // than build twice.
            Assert.Throws<UnityException>(() => user.ModifyProgress(build));

            // A day later the factory is full: collecting takes its capacity.
            int common = user.GetProgress().GetCityProgress(1).GetResources().GetAmountOfType(Resource.Type.Common);
            // A whole day past the build is expected to reach capacity. Collecting then adds
            // exactly tier.capacity to the city's common resources, and netResources reports that
            // same amount.
            clock.SetNow(clock.Now(DateTimeType.Utc).AddDays(1));
            var collect = commands.Get<CollectFactoryResourcesCommand>();
            // Each async command gets a budget of 3 frames to finish its coroutine.
            Assert.True(PlayerLoop.RunUntil(Done(context, collect.ExecuteAsync(factory)), 3));
            Assert.Equal(common + tier.capacity, user.GetProgress().GetCityProgress(1).GetResources().GetAmountOfType(Resource.Type.Common));
            Assert.Equal(tier.capacity, collect.netResources.GetAmountOfType(Resource.Type.Common));

            // Collected again at once, it is empty.
            var again = commands.Get<CollectFactoryResourcesCommand>();
            Assert.True(PlayerLoop.RunUntil(Done(context, again.ExecuteAsync(factory)), 3));
            // The clock has not moved since the last collection, so nothing has been produced and
            // the net amount is 0.
            Assert.Equal(0, again.netResources.GetAmountOfType(Resource.Type.Common));

            // The restaurant's claim pays its coins and resources from the city config.
            int coins = user.GetInventory().GetCoins();
            var claim = commands.Get<ClaimRestaurantRewardsCommand>();
            Assert.True(PlayerLoop.RunUntil(Done(context, claim.ExecuteAsync(new NodePath(1, 1, 2))), 3));
            // The stub city config gives the restaurant at node 1-1-2 a claim of 50 coins and 10
            // common resources.
            Assert.Equal(coins + 50, user.GetInventory().GetCoins());
            Assert.Equal(10, claim.netResources.GetAmountOfType(Resource.Type.Common));
        }

        [Fact]
        public void SurvivalEventsMissionCountsTheLevelsBeatenInItsStageUpToTheStagesLastLevel()
        {
            var clock = new MockDateTimeService();
            clock.SetServerTime(new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc));
            var context = City(clock);
            var now = clock.Now(DateTimeType.Server);

            // A player past the first level and a survival event running now, as the server sends it: two stages of five levels.
            var survival = new SurvivalTimedEventConfig();
            // Ten level nodes cover both stages: Stage1 holds indices 0 to 4, and Stage2 starts at
            // minLevel 5 with the other five.
            for (int i = 0; i < 10; i++) survival.levelNodes.Add(new TimedEventLevelNode { levelName = "H001_T1", rewardId = "" });
            survival.stages.Add(new SurvivalStageConfig { stage = "Stage1", minLevel = 0, levelCount = 5 });
            survival.stages.Add(new SurvivalStageConfig { stage = "Stage2", minLevel = 5, levelCount = 5 });
            context.injector.GetInstance<ConfigService>().GetConfig<SbsTimedEventsConfig>().events.Add(new SbsTimedEventConfig
            {
                id = "survival_01", show = DateTimeHelper.DateTimeToUnixTimeStamp(now.AddHours(-1)), start = DateTimeHelper.DateTimeToUnixTimeStamp(now.AddHours(-1)),
                end = DateTimeHelper.DateTimeToUnixTimeStamp(now.AddDays(3)), hide = DateTimeHelper.DateTimeToUnixTimeStamp(now.AddDays(3)),
                config = new TimedEventConfig { formatVersion = 1, isEnabled = true, type = "Survival", contentId = "01", survivalConfig = survival, unlockAfterLevelNode = "001-001-001" }
            });
            var commands = context.injector.GetInstance<CommandFactory>();
            // Beating node 1-1-1 puts the player past the event's unlockAfterLevelNode, so the
            // refresh below can make the event active.
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            var events = context.injector.GetInstance<ITimedEventsService>();
            events.RefreshFromConfigs();
            var survivalEvent = events.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Gameplay, now);

            // At the start none of the stage's five levels is beaten; with four beaten, its last level is still to go.
            var mission = survivalEvent.CreateMission(0, 0);
            Assert.Equal((0, 5), (mission.progress.collected, mission.progress.needed));
            commands.Get<MarkTimedEventLevelBeatenCommand>().Execute(survivalEvent, 4);
            mission = survivalEvent.CreateMission(0, 0);
            Assert.NotNull(mission);
            // After four levels are marked the mission is still returned, at 4 of 5: the stage's
            // fifth level remains.
            Assert.Equal((4, 5), (mission.progress.collected, mission.progress.needed));
        }

        /// <summary>
        /// A minimal world hub context: only the engine is bound, on the context's own GameObject,
        /// with the single WorldHubController, so the test can dispatch the engine's selection
        /// signal directly.
        /// </summary>
        class WorldHubContext : BaseControllerContext
        {
            public WorldHubEngine engine;
            public WorldHubContext(Context parent) : base(new GameObject("WorldHub").AddComponent<ContextView>(), parent) { }
            protected override void MapBindings()
            {
                engine = view.gameObject.AddComponent<WorldHubEngine>();
                injector.Bind<IWorldHubEngine>(engine);
            }
            protected override List<BaseController> CreateControllers() { return new List<BaseController> { new WorldHubController() }; }
        }

        [Fact]
        public void PickingACityInTheWorldHubMakesItCurrentAndLoadsItButNotALockedOrUndownloadedOne()
        {
            var app = City(new MockDateTimeService());
            var user = app.injector.GetInstance<UserDataModel>();
            int loads = 0;
            // Counts loadCitySignal dispatches, the measure of whether a pick led to loading a
            // city.
            app.injector.GetInstance<ApplicationSignals>().loadCitySignal.AddListener(results => loads++);
            var hub = new WorldHubContext(app);
            hub.Start();

            // City 2 is locked, then unlocked but its content is not on this device.
            hub.engine.MiniatureSelectedSignal.Dispatch(2);
            user.ModifyProgress(new SetCitiesUnlockedTransaction(2));
            hub.engine.MiniatureSelectedSignal.Dispatch(2);
            // A few frames let any queued reaction to the two picks run before asserting that
            // neither changed the current city or loaded one.
            PlayerLoop.RunFrames(3);
            Assert.Equal(1, user.GetProgress().GetWorldProgress().GetCurrentCity());
            Assert.Equal(0, loads);

            // Back from city 2 to city 1, whose content is there.
            user.ModifyProgress(new SetCurrentCityTransaction(2));
            hub.engine.MiniatureSelectedSignal.Dispatch(1);
            Assert.True(PlayerLoop.RunUntil(() => loads == 1, 5));
            Assert.Equal(1, user.GetProgress().GetWorldProgress().GetCurrentCity());
            // 01_SF is city 1's id in the stub CDN, the prefix of its background ids.
            Assert.Equal("01_SF", app.injector.GetInstance<ContentService>().GetCurrentCityContent().GetWorldCityConfig().cityId);
        }
    }
}
