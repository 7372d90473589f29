/*
 * Loads levels through LoadLevelConfigCommand and reads their properties and bubbles from the
 * deserializer it returns. GameplayContext builds a context on a fresh device with a CDN address
 * and services bound, and keeps its FeatureFlags in a static field. Load runs the command on that
 * context's coroutine runner and waits for it to finish. One test carries a JSON level inside the
 * level name, and the other fetches a city level from the CDN by its name.
 */
using System;
using System.Linq;
using System.Text;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Levels loaded by LoadLevelConfigCommand as the gameplay start does (board building needs the gameplay scene, still out of the build).</summary>
    [Collection("engine")]
    public class LevelTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>
        /// Three bubbles in row 10, at x 3, 4 and 5: the first two are in color group 0 and the
        /// first is golden, the third is in group 1; the level has three shots and a goal of one.
        /// </summary>
        const string Level = @"{""numberOfShots"":3,""objectiveType"":0,""objectiveGoal"":1,""heightWhereBubblesEnd"":11,
            ""cannonSpawningRules"":[{""repeatedColorsReductionType"":0,""spawningProbabilities"":[1,0,0,0,0]}],
            ""bubbles"":[{""id"":1,""gridX"":3,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":0,""isGolden"":true}},
             {""id"":2,""gridX"":4,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}},
             {""id"":3,""gridX"":5,""gridY"":10,""colorGroupsMask"":[false,true,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}}]}";

        /// <summary>
        /// Static so that the static GameplayContext can set it, and a test can switch
        /// mirroredLevels on the same bound instance between loads.
        /// </summary>
        static FeatureFlags _flags;

        static Context GameplayContext()
        {
            UserDataTests.FreshDevice();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CityTests.CdnUrl());
            _flags = new FeatureFlags();
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(new DateTimeService());
                injector.Bind(_flags);
                injector.Bind<ICDNService>(new GameObject("CDN").AddComponent<CDNService>());
                injector.Bind(new ContentService());
            });
            context.injector.GetInstance<CommandFactory>().Get<InitCDNCommand>().Execute();
            context.injector.GetInstance<ContentService>().Init();
            return context;
        }

        static ILevelConfigByteDeserializer Load(Context context, GameplayStartParameters start)
        {
            var load = context.injector.GetInstance<CommandFactory>().Get<LoadLevelConfigCommand>();
            // Finished turns the coroutine started on the runner into a predicate that PlayerLoop
            // polls.
            var done = EngineTests.Finished((CoroutineRunner)context.injector.GetInstance<ICoroutineRunner>(), load.ExecuteAsync(start));
            Assert.True(PlayerLoop.RunUntil(done, 60), start.levelName + " did not load");
            return load.result;
        }

        [Fact]
        public void Json2LevelRoundTripsThroughTheByteSerializerAndMirrorsOnlyWithTheFeatureOn()
        {
            var context = GameplayContext();
            // A name that starts with JSON_PREFIX carries the level itself, as Base64-encoded
            // UTF-8 JSON, instead of naming a level to fetch.
            var start = new GameplayStartParameters { levelName = LoadLevelConfigCommand.JSON_PREFIX + Convert.ToBase64String(Encoding.UTF8.GetBytes(Level)) };
            var level = Load(context, start);
            var properties = level.GetLevelConfigProperties();
            Assert.Equal(3, properties.numberOfShots);
            Assert.Equal(1, properties.objectiveGoal);
            // The deserializer hands out one element object refilled per bubble, so read each as it comes.
            var bubbles = level.DeserializeElements<BubbleConfig>().Select(b => (b.gridX, b.hinge.isGolden, b.colorGroupsMask[1])).ToList();
            Assert.Equal(new[] { (3, true, false), (4, false, false), (5, false, true) }, bubbles);

            // The tier's override of the number of shots wins; a mirrored tier mirrors only with its feature flag.
            start.isMirrored = true;
            start.overrides.numberOfShots.isEnabled = true;
            start.overrides.numberOfShots.value = 1;
            level = Load(context, start);
            Assert.Equal(1, level.GetLevelConfigProperties().numberOfShots);
            // With mirroredLevels still off, isMirrored is ignored and x stays 3, 4, 5.
            Assert.Equal(new[] { 3, 4, 5 }, level.DeserializeElements<BubbleConfig>().Select(b => b.gridX));
            _flags.mirroredLevels = true;
            // With the flag on, each gridX here becomes 10 minus itself, so 3, 4, 5 read as 7, 6,
            // 5.
            Assert.Equal(new[] { 7, 6, 5 }, Load(context, start).DeserializeElements<BubbleConfig>().Select(b => b.gridX));
        }

        [Fact]
        public void CityLevelIsLoadedFromTheCdnByName()
        {
            var context = GameplayContext();
            // A plain name has no prefix, so the command fetches the level from the CDN that
            // GameplayContext set up.
            var level = Load(context, new GameplayStartParameters { levelName = "H001_T1" });
            Assert.True(level.GetLevelConfigProperties().numberOfShots > 0);
            Assert.NotEmpty(level.DeserializeElements<BubbleConfig>());
        }
    }
}
