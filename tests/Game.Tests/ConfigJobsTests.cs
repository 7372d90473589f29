/*
 * Launches the city as a player, drives two config-backed flows through their real dialogs and
 * checks the inventory afterwards: a boost shop purchase paid in coins, and a daily reward claimed
 * after the server clock is moved forward a day. Each test launches its own city through
 * LivesTests, and Dispose cleans up so the next engine test starts fresh.
 */
using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that read the bundled balancing config, run as the player runs them from the city.</summary>
    [Collection("engine")]
    public class ConfigJobsTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void BoostShopSellsTheConfiguredPackForCoins()
        {
            var city = LivesTests.LaunchCity();
            var user = city.injector.GetInstance<UserDataModel>();
            // Tops the coins up by 1000 so the purchase is affordable; the expected balance is
            // read after this, so the player's starting coins do not matter.
            user.ModifyInventory(new CoinsTransaction(1000));
            int coins = user.GetInventory().GetCoins();

            // The start-level dialog's boost button opens the shop for one boost type; its first item is the config's first pack.
            var shop = city.injector.GetInstance<CommandFactory>().Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
            shop.ExecuteAsync(r => r.SetupWithNewTrackingFlow(BoostType.Fireball, false, "start_level"));
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<BoostShopDialogRoot>() != null, 600), "the boost shop did not open");
            // The dialog existing is not taken as ready to click; 60 more frames run before its
            // first item button is pressed.
            PlayerLoop.RunFrames(60);
            EventSystem.Click(UnityEngine.Object.FindObjectOfType<BoostShopDialogRoot>().GetFirstItemButton().gameObject);
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<BoostShopDialogRoot>() == null, 600), "the boost shop did not close");

            // The command keeps the dialog's user action; Buy, exactly 200 fewer coins and one
            // fireball together show the first pack is one boost for 200 coins.
            Assert.Equal(BoostShopDialogRoot.UserAction.Buy, shop.UserAction);
            Assert.Equal(coins - 200, user.GetInventory().GetCoins());
            Assert.Equal(1, user.GetInventory().GetBoostAmount(BoostType.Fireball));
        }

        [Fact]
        public void DailyRewardDialogGivesTheBundledCycleDaysRewardOnTheNextDay()
        {
            // The first city start only begins the streak, once its map UI is there; a day later the dialog offers the cycle's first day.
            var city = LivesTests.LaunchCity();
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<MapUIRoot>() != null, 600), "the city did not start");
            var user = city.injector.GetInstance<UserDataModel>();
            var clock = city.injector.GetInstance<IDateTimeService>();
            // A zero day counter shows the first start only began the streak and has paid nothing
            // yet.
            Assert.Equal(0, user.GetInventory().GetDailyRewardsInventory().GetDayCounter());
            // One server day later the next reward is due; coins are read after this, so only the
            // claim changes them.
            clock.SetServerTime(clock.Now(DateTimeType.Server).AddDays(1));
            int coins = user.GetInventory().GetCoins();

            city.injector.GetInstance<CommandFactory>().Get<TryShowDailyRewardDialogCommand>().ExecuteAsync();
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<DailyRewardDialogRoot>() != null, 600), "the daily reward dialog did not open");
            PlayerLoop.RunFrames(300);
            EventSystem.Click(UnityEngine.Object.FindObjectOfType<DailyRewardDialogRoot>().defaultClaimButton.gameObject);
            // The counter reaching 1 marks the claim, and the test expects the cycle's first day
            // to pay 50 coins.
            Assert.True(PlayerLoop.RunUntil(() => user.GetInventory().GetDailyRewardsInventory().GetDayCounter() == 1, 600), "the reward was not claimed");

            Assert.Equal(coins + 50, user.GetInventory().GetCoins());
        }
    }
}
