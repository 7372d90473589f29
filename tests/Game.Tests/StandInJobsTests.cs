using System;
using fenlevio.application;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 19: jobs that wait on the host and the maker's services: the terms popup and the local notifications.</summary>
    [Collection("engine")]
    public class StandInJobsTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void ANewPlayerIsShownTheTermsPopupAndOnceAcceptedNotAgain()
        {
            UserDataTests.FreshDevice();
            TryShowGDPRPopupAsyncCommand.ResetShownInThisAppForegroundPeriod();
            Launcher.SceneTable.Register();
            SceneManager.LoadScene("Application");
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("GDPRPopup"), 60 * 60), "the terms popup did not show");
            // The first level waits behind the popup until it is accepted.
            PlayerLoop.RunFrames(120);
            Assert.False(LaunchTests.SceneUp("Gameplay"));
            Assert.True(EventSystem.Click(GameObject.Find("GDPRPopupRoot/_button")));
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("Gameplay"), 60 * 60), "the first level did not start once the terms were accepted");

            // The next start of the app on this device goes straight on.
            PlayerLoop.Reset();
            TryShowGDPRPopupAsyncCommand.ResetShownInThisAppForegroundPeriod();
            Launcher.SceneTable.Register();
            SceneManager.LoadScene("Application");
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("Gameplay") || LaunchTests.SceneUp("GDPRPopup"), 60 * 60));
            Assert.True(LaunchTests.SceneUp("Gameplay"));
            Assert.False(LaunchTests.SceneUp("GDPRPopup"));
        }
    }
}
