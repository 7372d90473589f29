using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.worldhub;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of the application and the city that a slip stopped, run as the launched game runs them.</summary>
    [Collection("engine")]
    public class AppSlipsTests : IDisposable
    {
        readonly List<string> _tracking = new List<string>();
        readonly List<string> _opened = new List<string>();

        public AppSlipsTests()
        {
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            LaunchTests.CleanUp();
        }

        void Log(string message, string stackTrace, LogType type)
        {
            if (message.StartsWith("tracking ")) _tracking.Add(message);
            if (message.StartsWith("Application.OpenURL: ")) _opened.Add(message.Substring("Application.OpenURL: ".Length));
        }

        [Fact]
        public void TheLaunchTracksWithTheConfigsAbGroupsInItsBatchesAndTheCityStartupFillsTheQuestLogUnderTheMapUi()
        {
            var city = LivesTests.LaunchCity(LivesTests.Balancing(b =>
            {
                // As a fetched config would: A/B groups, batched tracking and quests from level 1 (the bundled one has none of these).
                b["abTestGroups"] = "shop_b,wheel_a";
                b["FeatureFlagsConfig"]["batchTrackingCalls"] = true;
                b["BatchTrackingConfig"] = JObject.Parse(@"{""batchSize"":3}");
                b["QuestConfig"]["unlockLevel"] = 1;
            }));
            Assert.NotEmpty(_tracking);
            Assert.All(_tracking.Skip(1), line => Assert.Contains(" ab=shop_b,wheel_a ", line));

            var tracking = LaunchTests.AppContext().injector.GetInstance<ITrackingService>();
            // Events wait until a batch is full: fill the one under way, then three make the next.
            int sent = _tracking.Count;
            for (int i = 0; i < 3 && _tracking.Count == sent; i++) tracking.TrackEvent("fill");
            sent = _tracking.Count;
            tracking.TrackEvent("one");
            tracking.TrackEvent("two");
            Assert.Equal(sent, _tracking.Count);
            tracking.TrackEvent("three");
            Assert.Equal(sent + 3, _tracking.Count);

            // The startup goes on past the filled quest log to open the quests.
            LivesTests.Up<QuestProgressDialogRoot>();
            Assert.Equal(3, city.injector.GetInstance<UserDataModel>().GetProgress().GetQuestProgress().GetCurrentQuests().Count);
        }

        [Fact]
        public void InTheCityTheServerCommandIsConsumedAGiftLinkIsClaimedAndOnePiggyBankTapIsOnePurchase()
        {
            var city = LivesTests.LaunchCity();
            var user = city.injector.GetInstance<UserDataModel>();
            var commands = city.injector.GetInstance<CommandFactory>();
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<CityStartupInputBlockerRoot>() == null, 600), "the city startup did not finish");

            // The server's UnlockExtendedLives command is consumed.
            var command = new SbsCommandData { name = "UnlockExtendedLives", id = "c1" };
            city.injector.GetInstance<CommandBucketModel>().commands.commands.Add(command);
            commands.Get<ConsumeCommandBucketCommand>().Execute();
            Assert.True(command.success);
            Assert.True(user.GetInventory().GetLivesModel().GetHasBoughtExtendedLives());

            // The app is opened from a gift link: its claim is tried (no server here, so it ends as an error) and the result kept for the city to show.
            var results = LocalHistory.Instance.giftLinkResults.toBeShownErrors;
            int before = results.Count;
            Alsanor.Services.Tracking.LifeCycle.TrackingLifeCycleDispatcher.OpenFromAppLink("https://gifts.example/gift?code=GIFT1");
            Assert.True(PlayerLoop.RunUntil(() => results.Count == before + 1, 300), "the gift link was not claimed");

            // An open link opens its url with the user id put in only when the url is on the link's own origin: one to another host opens nothing.
            Alsanor.Services.Tracking.LifeCycle.TrackingLifeCycleDispatcher.OpenFromAppLink("https://gifts.example/open?url=https://elsewhere.example/p%3Fid%3D%5Bsbs_id_value%5D");
            PlayerLoop.RunFrames(120);
            Alsanor.Services.Tracking.LifeCycle.TrackingLifeCycleDispatcher.OpenFromAppLink("https://gifts.example/open?url=https://gifts.example/news%3Fid%3D%5Bsbs_id_value%5D");
            Assert.True(PlayerLoop.RunUntil(() => _opened.Count > 0, 300), "the open link was not taken");
            Assert.All(_opened, opened => Assert.Equal("https://gifts.example/news?id=" + Alsanor.Services.SBS.Authentication.GetUserContext().user_id, opened));

            // One tap on the piggy bank's buy button is one purchase, though the dialog enabled the button twice.
            Func<int> taps = () => _tracking.Count(line => line.Contains("call=piggy_bank") && line.Contains("tap_buy"));
            user.ModifyProgress(new CreateNewPiggyBankTransaction());
            user.ModifyProgress(new AddPiggyBankRewardTransaction(city.injector.GetInstance<ConfigService>().GetConfig<PiggyBankConfig>().minRewardThreshold));
            commands.Get<ShowPiggyBankDialogCommand>().ExecuteAsync();
            var piggy = LivesTests.Up<PiggyBankDialogRoot>();
            Assert.True(PlayerLoop.RunUntil(() => piggy.buyButton.interactable && piggy.buyButton.gameObject.activeInHierarchy, 600));
            PlayerLoop.RunFrames(120);
            EventSystem.Click(piggy.buyButton.gameObject);
            PlayerLoop.RunFrames(30);
            Assert.Equal(1, taps());
        }

        [Fact]
        public void AWorldHubReachedForACityWhoseContentIsMissingShowsTheNoticeAndDismissesIt()
        {
            LivesTests.SavePlayer(user =>
            {
                user.ModifyProgress(new SetCitiesUnlockedTransaction(2));
                user.ModifyProgress(new SetCurrentCityTransaction(2));
            });
            PlayerLoop.Reset();
            // A content server that has no city 2.
            var cdn = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "emptycdn"));
            Environment.SetEnvironmentVariable("GAME_CDN_URL", new Uri(cdn.FullName + Path.DirectorySeparatorChar).AbsoluteUri);

            LaunchTests.Launch("WorldHub");
            var notice = LivesTests.Up<CityContentMissingRoot>();
            EventSystem.Click(notice.okButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => notice == null, 600));
            Assert.True(LaunchTests.SceneUp("WorldHub"));
        }
    }
}
