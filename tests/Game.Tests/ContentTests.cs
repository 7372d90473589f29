using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.worldhub;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 16: the content the content server stand-in (stubs/cdn) serves, as the launched game reaches it.</summary>
    [Collection("engine")]
    public class ContentTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>Launches a player who has played the first level and has the given cities unlocked (the world map button is there from two): the launch opens the city.</summary>
        static Context LaunchCity(int citiesUnlocked)
        {
            PlayerLoop.Reset();
            LaunchTests.CleanUp();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CityTests.CdnUrl());
            var app = LaunchTests.Launch("Gameplay");
            var commands = app.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            app.injector.GetInstance<UserDataModel>().ModifyProgress(new SetCitiesUnlockedTransaction(citiesUnlocked));
            commands.Get<ForceSaveUserDataCommand>().Execute();
            PlayerLoop.Reset();
            app = LaunchTests.Launch("City");
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<MapUIRoot>() != null, 60 * 60), "the city UI did not come up");
            return app;
        }

        /// <summary>The map UI's world map button, then the world hub's startup until it reports its context loaded.</summary>
        static WorldHubEngine OpenWorldHub(Context app)
        {
            bool loaded = false;
            app.injector.GetInstance<ApplicationSignals>().contextFinishedLoading.AddListener(name => loaded |= name == "WorldHub");
            // What the map UI's world map button dispatches (its tab buttons are scene data, not here).
            app.injector.GetInstance<ApplicationSignals>().loadWorldHubSignal.Dispatch(new WorldHubStartParameter(WorldHubStartParameter.Type.None, -1));
            Assert.True(PlayerLoop.RunUntil(() => loaded, 60 * 60), "the world hub did not finish loading");
            Assert.False(LaunchTests.SceneUp("City"));
            return UnityEngine.Object.FindObjectOfType<WorldHubEngine>();
        }

        static int OpenCity(Context app)
        {
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City") && UnityEngine.Object.FindObjectOfType<MapUIRoot>() != null, 60 * 60), "no city came up");
            return app.injector.GetInstance<ContentService>().GetCurrentCityConfig().levelNodes[0].path.city;
        }

        [Fact]
        public void WorldHubOpensFromTheCityAndItsHomeButtonGoesBack()
        {
            var app = LaunchCity(2);
            var hub = OpenWorldHub(app);
            Assert.True(EventSystem.Click(hub.homeButton.gameObject));
            Assert.Equal(1, OpenCity(app));
        }

        [Fact]
        public void SecondCityIsDownloadedFromTheContentServerAndOpensFromTheWorldHub()
        {
            var app = LaunchCity(2);
            var content = app.injector.GetInstance<ContentService>();
            var hub = OpenWorldHub(app);
            hub.MiniatureSelectedSignal.Dispatch(2);
            Assert.True(PlayerLoop.RunUntil(() => content.HasCityAvailable("02_Paris"), 60 * 30), "the second city was not downloaded");
            hub.MiniatureSelectedSignal.Dispatch(2);
            Assert.Equal(2, OpenCity(app));
            Assert.Equal("P001_T1", content.GetCurrentCityConfig().levelNodes[0].tiers[0].levelDefinitionName);
            Assert.NotNull(GeneralContentLoader.ReadLevel("P001_T1"));
        }
    }
}
