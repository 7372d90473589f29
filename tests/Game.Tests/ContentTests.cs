using System;
using System.IO;
using Alsanor.RawContent.DefaultWorkflow;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.worldhub;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The content the content server stand-in (stubs/cdn) serves, as the launched game reaches it.</summary>
    [Collection("engine")]
    public class ContentTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>
        /// Launches a player who has played the first level and has the given cities unlocked (the world map button is there
        /// from two): the launch opens the city.
        /// </summary>
        static Context LaunchCity(int citiesUnlocked)
        {
            PlayerLoop.Reset();
            LaunchTests.CleanUp();
            DefaultRawLoader.TearDown();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CityTests.CdnUrl());
            var app = LaunchTests.Launch("Gameplay");
            // The hats come down in this first run.
            var content = app.injector.GetInstance<ContentService>();
            content.MarkHatsForDownload();
            Assert.True(PlayerLoop.RunUntil(content.HasHatsAvailable, 60 * 30), "the hats were not downloaded");
            var commands = app.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            app.injector.GetInstance<UserDataModel>().ModifyProgress(new SetCitiesUnlockedTransaction(citiesUnlocked));
            commands.Get<ForceSaveUserDataCommand>().Execute();
            // A new run: the engine reset took the raw content loader's host, so its static loader starts afresh too.
            PlayerLoop.Reset();
            DefaultRawLoader.TearDown();
            app = LaunchTests.Launch("City");
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<MapUIRoot>() != null, 60 * 60), "the city UI did not come up");
            return app;
        }

        /// <summary>Leaves the city for the world hub and runs the world hub's startup until it reports its context loaded.</summary>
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
        public void WorldHubOpensFromTheCityItsHomeButtonGoesBackAndTheSecondCityIsDownloadedAndOpensFromIt()
        {
            var app = LaunchCity(2);
            var hub = OpenWorldHub(app);
            Assert.True(EventSystem.Click(hub.homeButton.gameObject));
            Assert.Equal(1, OpenCity(app));

            // The second city comes from the content server when picked, and opens on the next pick.
            var content = app.injector.GetInstance<ContentService>();
            hub = OpenWorldHub(app);
            hub.MiniatureSelectedSignal.Dispatch(2);
            Assert.True(PlayerLoop.RunUntil(() => content.HasCityAvailable("02_Paris"), 60 * 30), "the second city was not downloaded");
            hub.MiniatureSelectedSignal.Dispatch(2);
            Assert.Equal(2, OpenCity(app));
            Assert.Equal("P001_T1", content.GetCurrentCityConfig().levelNodes[0].tiers[0].levelDefinitionName);
            Assert.NotNull(GeneralContentLoader.ReadLevel("P001_T1"));
        }

        [Fact]
        public void HatsComeDownAfterAFirstRunThatQuitBeforeTheGroupManifests()
        {
            PlayerLoop.Reset();
            LaunchTests.CleanUp();
            DefaultRawLoader.TearDown();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CityTests.CdnUrl());
            // The first run quits once its first scene is up: the master manifest is stored, its group manifests are not.
            Launcher.SceneTable.Register();
            SceneManager.LoadScene("Application");
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("GDPRPopup") || LaunchTests.SceneUp("Gameplay"), 60 * 60), "no first scene came up");
            var manifests = Path.Combine(Application.persistentDataPath, "RawContentManifests");
            Assert.Single(Directory.GetFiles(manifests, "master_*"));
            Assert.Empty(Directory.GetFiles(manifests, "hats_*"));
            PlayerLoop.Reset();
            DefaultRawLoader.TearDown();
            var content = LaunchTests.Launch("Gameplay").injector.GetInstance<ContentService>();
            content.MarkHatsForDownload();
            Assert.True(PlayerLoop.RunUntil(content.HasHatsAvailable, 60 * 30), "the hats were not downloaded");
        }

        static T Shown<T>() where T : MonoBehaviour
        {
            T root = null;
            Assert.True(PlayerLoop.RunUntil(() => (root = UnityEngine.Object.FindObjectOfType<T>()) != null, 60 * 10), typeof(T).Name + " was not shown");
            return root;
        }

        [Fact]
        public void CollectionsHatsAndATimedEventComeFromTheContentServerAndShow()
        {
            var app = LaunchCity(1);
            var content = app.injector.GetInstance<ContentService>();
            // The city load marks the collection sets for download (the hats came down in the first run).
            Assert.True(PlayerLoop.RunUntil(() => content.HasCollectionsAvailable() && content.HasHatsAvailable(), 60 * 30), "collections or hats are not there");
            // The city's commands; collections open once the player reaches their unlock level (node 24), as the city startup unlocks them.
            var commands = LaunchTests.ContextOf<CityContextBootstrap>().injector.GetInstance<CommandFactory>();
            for (int level = 1; level <= 24; level++) commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, level), new LevelProgress(1, 100));
            commands.Get<UnlockNextCollectionSetsCommand>().Execute();
            commands.Get<ShowCollectionsDialogCommand>().ExecuteAsync();
            Shown<CollectionsDialogRoot>();
            commands.Get<ShowCharacterCustomizationDialogCommand>().ExecuteAsync();
            Shown<CharacterCustomizationDialogRoot>();
            // A hat the bundled config names has its icon in the downloaded raw content.
            var icon = content.GetCharacterCustomizationContentLoader().LoadHatIconSprite("crown");
            Assert.True(PlayerLoop.RunUntil(() => icon.GetResult() != null, 600), "the hat's icon did not load");
            Assert.NotNull(icon.GetResult().icon);
            // The city startup marked the event's general and theme packages for download; the next startup loads their content.
            var timedEvent = app.injector.GetInstance<ITimedEventsService>().GetRelevantEvents()[0];
            Assert.True(PlayerLoop.RunUntil(() => content.HasTimedEventGeneralContentAvailable(timedEvent.Type) && content.HasTimedEventThemeContentAvailable(timedEvent.Type, timedEvent.config.contentId), 60 * 30), "the timed event's packages were not downloaded");
            commands.Get<LoadDownloadedRequiredTimedEventBasicThemeCommand>().ExecuteAsync();
            var eventContent = app.injector.GetInstance<TimedEventsContentModel>();
            Assert.True(PlayerLoop.RunUntil(() => eventContent.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId), 600), "the timed event's content was not loaded");
            commands.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(timedEvent);
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<TimedEventSmallOverviewDialogRoot>() != null || UnityEngine.Object.FindObjectOfType<TimedEventOfferDialogRoot>() != null, 600), "the timed event was not shown");
        }
    }
}
