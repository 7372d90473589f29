using System;
using System.Collections.Generic;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>A city tutorial started by its node when the city starts up.</summary>
    [Collection("engine")]
    public class TutorialTests : IDisposable
    {
        readonly List<string> _breadcrumbs = new List<string>();

        public TutorialTests()
        {
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            LaunchTests.CleanUp();
        }

        void Log(string condition, string stackTrace, LogType type)
        {
            if (condition.Contains(" tutorial: ")) _breadcrumbs.Add(condition);
        }

        /// <summary>The player taps on through the tutorial's speech and highlights.</summary>
        static void TapOn()
        {
            if (Time.frameCount % 30 != 0) return;
            var highlight = UnityEngine.Object.FindObjectOfType<HighlightAreaRoot>();
            // A highlight taken anywhere takes the tap on its whole-screen button; one with the hand, in the highlighted area.
            if (highlight != null && highlight.DidAppear)
                EventSystem.Click((highlight.wholeScreenButton.gameObject.activeInHierarchy ? highlight.wholeScreenButton : highlight.continueButton).gameObject);
            var speech = UnityEngine.Object.FindObjectOfType<CharacterSpeechFullScreenRoot>();
            if (speech != null && speech.DidAppear && speech.continueButton.gameObject.activeInHierarchy) EventSystem.Click(speech.continueButton.gameObject);
        }

        [Fact]
        public void ResourceTutorialStartsAtItsLevelsNodeCompletesIsSavedAndIsNotShownAgain()
        {
            LaunchTests.CleanUp();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", null);
            var app = LaunchTests.Launch("Gameplay");
            var commands = app.injector.GetInstance<CommandFactory>();
            for (int level = 1; level <= 6; level++)
                commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, level), new LevelProgress(1, 100));
            commands.Get<ForceSaveUserDataCommand>().Execute();

            // Levels 1-6 beaten, the city starts up with level 7 unlocked: its node's tutorial starts.
            PlayerLoop.Reset();
            app = LaunchTests.Launch("City");
            Assert.True(PlayerLoop.RunUntil(() => _breadcrumbs.Count > 0, 60 * 60), "no tutorial started");
            Assert.Equal("[Breadcrumb] Starting tutorial: " + Tutorials.RESOURCE_COLLECTION, _breadcrumbs[0]);

            // Tapped through to the level's start dialog and its highlighted rewards; the player closes the dialog, and the
            // tutorial is done.
            CityStartLevelImprovedDialogRoot dialog = null;
            Assert.True(PlayerLoop.RunUntil(() => { TapOn(); return (dialog = UnityEngine.Object.FindObjectOfType<CityStartLevelImprovedDialogRoot>()) != null && dialog.DidAppear; }, 60 * 60), "the tutorial did not open the level's start dialog");
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<HighlightAreaRoot>()?.DidAppear == true, 60 * 10), "the dialog's rewards were not highlighted");
            Assert.True(PlayerLoop.RunUntil(() => { TapOn(); return UnityEngine.Object.FindObjectOfType<HighlightAreaRoot>() == null; }, 60 * 10));
            Assert.True(EventSystem.Click(dialog.closeButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => _breadcrumbs.Count == 2, 60 * 10), "the tutorial did not complete");
            Assert.Equal("[Breadcrumb] Completed tutorial: " + Tutorials.RESOURCE_COLLECTION, _breadcrumbs[1]);
            Assert.True(app.injector.GetInstance<UserDataModel>().GetProgress().IsTutorialCompleted(Tutorials.RESOURCE_COLLECTION));

            // The next launch reads it back as done and starts no tutorial.
            PlayerLoop.Reset();
            _breadcrumbs.Clear();
            app = LaunchTests.Launch("City");
            SettingsTests.Shown<MapUIRoot>(m => m.DidAppear);
            PlayerLoop.RunFrames(60 * 10);
            Assert.True(app.injector.GetInstance<UserDataModel>().GetProgress().IsTutorialCompleted(Tutorials.RESOURCE_COLLECTION));
            Assert.Empty(_breadcrumbs);
        }
    }
}
