using System;
using System.Reflection;
using fenlevio.application;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that wait on the host and the maker's services: the terms popup and the local notifications.</summary>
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

        /// <summary>The notifications the device holds: what the game scheduled and has not cancelled.</summary>
        static int ScheduledNotifications() =>
            ((System.Collections.ICollection)typeof(Alsanor.Notifications.NotificationService)
                .GetField("_scheduled", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Count;

        [Fact]
        public void GoingToTheBackgroundSchedulesTheLocalNotificationsAndComingBackClearsThem()
        {
            UserDataTests.FreshDevice();
            Alsanor.Notifications.NotificationService.CancelAll();
            LaunchTests.Launch("Gameplay");
            // The notifications are cleared five seconds after the start; only then does a pause ask for new ones.
            PlayerLoop.RunFrames(6 * 60);
            Assert.Equal(0, ScheduledNotifications());

            PlayerLoop.ApplicationPause(true);
            PlayerLoop.Frame();
            Assert.NotEqual(0, ScheduledNotifications());

            PlayerLoop.ApplicationPause(false);
            PlayerLoop.RunFrames(6 * 60);
            Assert.Equal(0, ScheduledNotifications());
        }
    }
}
