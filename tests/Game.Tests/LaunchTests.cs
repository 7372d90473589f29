using System.Collections.Generic;
using System.IO;
using System.Reflection;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The real application bootstrap and launch chain on the stand-ins.</summary>
    [Collection("engine")]
    public class LaunchTests : System.IDisposable
    {
        /// <summary>
        /// Cleans up after a test that started the app or its PaymentService: a fresh device, PaymentService's static store
        /// controller let go, so the next PaymentService initializes a store of its own, and the content server setting
        /// (GAME_CDN_URL) the run began with, so a test that needs the content server sets it itself.
        /// </summary>
        internal static void CleanUp()
        {
            UserDataTests.FreshDevice();
            System.Environment.SetEnvironmentVariable("GAME_CDN_URL", EngineCollection.CdnUrlAtStart);
            typeof(PaymentService).GetField("_storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(PaymentService).GetField("_storeExtensionProvider", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        public void Dispose()
        {
            CleanUp();
        }

        internal static bool SceneUp(string name)
        {
            Scene scene = SceneManager.GetSceneByName(name);
            return scene.IsValid() && scene.isLoaded;
        }

        /// <summary>Starts the app from its "Application" scene as the player does, and runs it until the named scene is up.</summary>
        internal static Context Launch(string firstScene)
        {
            Launcher.SceneTable.Register();
            SceneManager.LoadScene("Application");
            // A new player first accepts the terms in their popup, as the player would.
            PlayerLoop.RunUntil(() => SceneUp(firstScene) || SceneUp("GDPRPopup"), 60 * 60);
            if (SceneUp("GDPRPopup") && !SceneUp(firstScene))
            {
                PlayerLoop.RunFrames(60);
                UnityEngine.EventSystems.EventSystem.Click(GameObject.Find("GDPRPopupRoot/_button"));
            }
            Assert.True(PlayerLoop.RunUntil(() => SceneUp(firstScene), 60 * 60), firstScene + " did not come up");
            return AppContext();
        }

        /// <summary>The context ApplicationContextBootstrap made, as the gameplay and city bootstraps are handed it.</summary>
        internal static Context AppContext() => ContextOf<ApplicationContextBootstrap>();

        /// <summary>The context a scene's bootstrap made, once the bootstrap is there.</summary>
        internal static Context ContextOf<T>() where T : ContextView
        {
            Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<T>() != null, 600), typeof(T).Name + " is not there");
            var view = Object.FindObjectOfType<T>();
            return ((List<Context>)typeof(ContextView).GetField("_contexts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view))[0];
        }

        [Fact]
        public void NewPlayerLaunchesIntoTheFirstLevelAndOnceItHasProgressTheNextLaunchOpensTheCity()
        {
            UserDataTests.FreshDevice();
            var app = Launch("Gameplay");
            var holder = ApplicationServicesHolder.FindInstance();
            Assert.True(holder.ConfigService.IsSetup());
            Assert.IsType<PaymentService>(holder.PaymentService);
            Assert.Same(holder.UserDataModel, app.injector.GetInstance<UserDataModel>());
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sbs", "user_progress.json")));
            var gameplay = ContextOf<fenlevio.gameplay.GameplayContextBootstrap>();
            Assert.True(PlayerLoop.RunUntil(() => gameplay.injector.GetInstance<fenlevio.gameplay.LevelModel>().gridNodeList.Count > 0, 600), "the first level built no board");

            // The saved progress shows the first level played: the next launch reads it back and goes to the city.
            var commands = app.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            commands.Get<ForceSaveUserDataCommand>().Execute();
            PlayerLoop.Reset();
            Launch("City");
            Assert.NotNull(AppContext().injector.GetInstance<UserDataModel>().GetProgress().GetCityProgress(1).GetLevelProgress(new NodePath(1, 1, 1)));
        }
    }
}
