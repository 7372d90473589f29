using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Lives spent by a lost round, refilled by time and bought in the lives dialog.</summary>
    [Collection("engine")]
    public class LivesTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>A player who has beaten the first level (a fetched balancing first, if given): the launch opens the city, whose context this returns.</summary>
        internal static Context LaunchCity(string balancing = null)
        {
            SavePlayer();
            if (balancing != null) System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "balancing.json"), balancing);
            PlayerLoop.Reset();
            return OpenCity();
        }

        /// <summary>On a fresh device, saves a player who has beaten the first level, with the given changes, for the next launch to read.</summary>
        internal static void SavePlayer(Action<UserDataModel> change = null)
        {
            LaunchTests.CleanUp();
            var seed = UserDataTests.UserDataContext();
            var user = UserDataTests.Load(seed);
            var commands = seed.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            change?.Invoke(user);
            commands.Get<ForceSaveUserDataCommand>().Execute();
        }

        /// <summary>The bundled balancing with the given changes, for LaunchCity to hand in as a fetched one.</summary>
        internal static string Balancing(Action<JObject> change)
        {
            var balancing = JObject.Parse(Resources.Load<TextAsset>("Config/balancing").text);
            change(balancing);
            return balancing.ToString();
        }

        /// <summary>Launches onto the saved player and waits for the city to finish loading.</summary>
        internal static Context OpenCity()
        {
            var contexts = LaunchTests.Launch("City").injector.GetInstance<ContextModel>();
            Assert.True(PlayerLoop.RunUntil(contexts.IsCurrentContextValid, 60 * 20), "the city did not finish loading");
            return LaunchTests.ContextOf<CityContextBootstrap>();
        }

        internal static T Up<T>() where T : UnityEngine.Object
        {
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 60 * 20), typeof(T).Name + " did not open");
            PlayerLoop.RunFrames(60);
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        [Fact]
        public void ALostRoundSpendsTheLifeItsStartStakedAWonOneNotAndTimeRefillsThemOneByOne()
        {
            UserDataTests.FreshDevice();
            var clock = new MockDateTimeService();
            var now = new DateTime(2026, 3, 2, 12, 0, 0, DateTimeKind.Utc);
            clock.SetNow(now);
            var context = UserDataTests.UserDataContext(injector =>
            {
                injector.Bind<IDateTimeService>(clock);
                injector.Bind(new FeatureFlags());
                injector.Bind<ITimedEventsService>(new TimedEventsService());
                injector.Bind(new TimedEventsContentModel());
            });
            var lives = UserDataTests.Load(context).GetInventory().GetLivesModel();
            var commands = context.injector.GetInstance<CommandFactory>();
            var config = context.injector.GetInstance<ConfigService>().GetConfig<LivesConfig>();

            bool StartLevel()
            {
                var start = commands.Get<TrySpendingLifeCommand>();
                start.ExecuteAsync(null, false, "test");
                return start.WasSuccessful;
            }

            // A start stakes a life; the round's end takes it only when lost.
            Assert.True(StartLevel());
            commands.Get<ResolveLifeAtRiskCommand>().Execute(true, false);
            Assert.Equal(config.livesMax, lives.GetLives());
            Assert.True(StartLevel());
            commands.Get<ResolveLifeAtRiskCommand>().Execute(false, false);
            Assert.True(StartLevel());
            commands.Get<ResolveLifeAtRiskCommand>().Execute(false, false);
            Assert.Equal(config.livesMax - 2, lives.GetLives());

            // Each interval gives back one life, up to the cap.
            for (int i = 1; i <= 3; i++)
            {
                commands.Get<UpdateLivesCommand>().Execute(now.AddSeconds(i * config.incrementTimeIntervalSeconds - 1));
                Assert.Equal(config.livesMax - 3 + i, lives.GetLives());
                commands.Get<UpdateLivesCommand>().Execute(now.AddSeconds(i * config.incrementTimeIntervalSeconds));
                Assert.Equal(Math.Min(config.livesMax, config.livesMax - 2 + i), lives.GetLives());
            }
        }

        [Fact]
        public void TheLivesDialogRefillsLivesForCoinsAndWithTooFewCoinsOffersTheCoinShopInstead()
        {
            var city = LaunchCity();
            var user = city.injector.GetInstance<UserDataModel>();
            int cost = city.injector.GetInstance<ConfigService>().GetConfig<LivesShopConfig>().refillCost;
            Assert.True(cost > 0);
            user.ModifyInventory(new SetLivesTransaction(0));
            user.ModifyInventory(new SetNextIncrementLivesTimeTransaction(DateTime.UtcNow.AddDays(1)));
            user.ModifyInventory(new CoinsTransaction(cost - 1 - user.GetInventory().GetCoins()));

            EventSystem.Click(Up<ResourceBarRoot>().buyLivesButton.buyButton.gameObject);
            var dialog = Up<LivesDialogRoot>();
            EventSystem.Click(dialog.refillPanel.refillButton.gameObject);
            var shop = Up<CoinsShopRoot>();
            Assert.Equal(0, user.GetInventory().GetLivesModel().GetLives());
            Assert.Equal(cost - 1, user.GetInventory().GetCoins());
            EventSystem.Click(shop.dismissButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => shop == null, 600));

            // With the coins, the refill fills the lives, takes its price and shows the refilled dialog.
            user.ModifyInventory(new CoinsTransaction(1));
            PlayerLoop.RunFrames(30);
            EventSystem.Click(dialog.refillPanel.refillButton.gameObject);
            Up<LivesRefilledRoot>();
            Assert.Equal(city.injector.GetInstance<ConfigService>().GetConfig<LivesConfig>().livesMax, user.GetInventory().GetLivesModel().GetLives());
            Assert.Equal(0, user.GetInventory().GetCoins());
            Assert.Equal(LivesDialogRoot.Result.BuyLives, dialog.userAction);
        }
    }
}
