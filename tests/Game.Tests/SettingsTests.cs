using System;
using System.Linq;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using FyberPlugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The city map's settings tab: the language page and the ad-personalisation toggle.</summary>
    [Collection("engine")]
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>What the map UI scene holds and placeholders cannot give: its settings tab button.</summary>
        static void SceneData(Scene scene, LoadSceneMode mode)
        {
            var map = scene.GetRootGameObjects().Select(g => g.GetComponentInChildren<MapUIRoot>(true)).FirstOrDefault(m => m != null);
            if (map == null || map.tabButtons.Length > 0) return;
            var tab = new GameObject("settingsTab").AddComponent<MapUITabButton>();
            tab.tab = MapUIRoot.Tab.Settings;
            map.tabButtons = new[] { tab };
        }

        /// <summary>A player who has played the first level launches into the city, whose scenes get the given data if any,
        /// and the city's startup runs up to its map UI.</summary>
        internal static Context City(Action<Scene, LoadSceneMode> sceneData = null)
        {
            LaunchTests.CleanUp();
            // The bundled content.
            Environment.SetEnvironmentVariable("GAME_CDN_URL", null);
            var app = LaunchTests.Launch("Gameplay");
            var commands = app.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            commands.Get<ForceSaveUserDataCommand>().Execute();
            PlayerLoop.Reset();
            SceneManager.sceneLoaded += sceneData;
            var city = LaunchTests.Launch("City");
            Shown<MapUIRoot>(m => m.DidAppear);
            return city;
        }

        internal static T Shown<T>(Func<T, bool> ready = null) where T : MonoBehaviour
        {
            T found = null;
            Assert.True(PlayerLoop.RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(t => ready == null || ready(t))) != null, 60 * 30), typeof(T).Name + " was not shown");
            PlayerLoop.RunFrames(60);
            return found;
        }

        [Fact]
        public void LanguageChosenOnTheSettingsTabIsKeptAndSignalledAndTheAdPersonalisationToggleReachesTheAds()
        {
            City(SceneData);
            Assert.True(EventSystem.Click(Shown<MapUIRoot>(m => m.DidAppear).tabButtons[0].button.gameObject));
            var settings = Shown<SettingsMapUITabContent>();

            // The language page lists every language; the player turns German on.
            int signalled = 0;
            Action count = () => signalled++;
            LocalizationService.languageChangedSignal.AddListener(count);
            try
            {
                Assert.True(EventSystem.Click(settings.languageButton.gameObject));
                var german = Shown<MapSettingsLanguagePanelToggle>(t => t.Language == LocalizationConstants.Language.de && t.gameObject.activeInHierarchy);
                Assert.True(EventSystem.Click(german.toggle.gameObject));
            }
            finally
            {
                LocalizationService.languageChangedSignal.RemoveListener(count);
            }
            Assert.Equal(1, signalled);
            Assert.Equal(LocalizationConstants.Language.de, LocalizationService.GetCurrentLanguage());
            EventSystem.Click(UnityEngine.Object.FindObjectOfType<LanguageMapUITabContent>().backButton.gameObject);
            PlayerLoop.RunFrames(60);

            // The notification page's ad-personalisation toggle starts on (consent given) and tells the ads when turned off.
            Assert.True(EventSystem.Click(settings.notificationSettingsButton.gameObject));
            var notifications = Shown<NotificationSettingsMapUITabContent>();
            Assert.True(notifications.adPersonalizationToggle.isOn);
            Assert.True(EventSystem.Click(notifications.adPersonalizationToggle.gameObject));
            Assert.False(User.GdprConsent);

            // The next launch keeps both.
            PlayerLoop.Reset();
            var app = LaunchTests.Launch("City");
            Assert.Equal(LocalizationConstants.Language.de, LocalizationService.GetCurrentLanguage());
            Assert.False(app.injector.GetInstance<IUserSettingsService>().GetGDPRAdConsent());
        }
    }
}
