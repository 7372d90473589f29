using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The city's wheel dialog, its ad wheel and its coin wheel.</summary>
    [Collection("engine")]
    public class WheelTests : IDisposable
    {
        public void Dispose()
        {
            SceneManager.sceneLoaded -= SceneData;
            LaunchTests.CleanUp();
        }

        /// <summary>
        /// What the wheel dialog's scene holds and placeholders cannot give: each wheel's eight segments and its jackpot bar's five parts.
        /// </summary>
        static void SceneData(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != "WheelDialog") return;
            foreach (var root in scene.GetRootGameObjects())
            foreach (var jackpot in root.GetComponentsInChildren<AdWheelDialogJackpotPanel>(true))
                while (jackpot.fillElementList.Count < 5)
                    jackpot.fillElementList.Add(new GameObject("fill").AddComponent<AdWheelDialogJackpotElementBehaviour>());
            foreach (var root in scene.GetRootGameObjects())
            foreach (var wheel in root.GetComponentsInChildren<SpinningWheelBehaviour>(true))
                IngameWheelTests.Segments<SpinningWheelSegmentBehaviour>(wheel);
        }

        /// <summary>The spin's reward dialog shows; its claim closes it.</summary>
        static void Claim()
        {
            var rewards = LivesTests.Up<WheelRewardsDialogRoot>();
            EventSystem.Click(rewards.claimButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => rewards == null, 600));
            PlayerLoop.RunFrames(60);
        }

        static int CoinsSegment(BaseWheelConfig config)
        {
            return new System.Collections.Generic.List<WheelEntryConfig>(config.rewardConfig.ToList()).FindIndex(e => e.reward.type == "Coins");
        }

        [Fact]
        public void EachWheelsSpinPaysItsSegmentOnceAndTheNextNeedsATicketOrCoins()
        {
            var city = LivesTests.LaunchCity();
            SceneManager.sceneLoaded += SceneData;
            var user = city.injector.GetInstance<UserDataModel>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var inventory = user.GetInventory();

            // The tutorial spins' segments: the configs' first coins.
            var adWheel = city.injector.GetInstance<ConfigService>().GetConfig<AdWheelConfig>();
            adWheel.firstSpinIndex = CoinsSegment(adWheel);
            var coinWheel = city.injector.GetInstance<ConfigService>().GetConfig<CoinWheelConfig>();
            coinWheel.firstSpinIndex = CoinsSegment(coinWheel);

            // Both wheels unlocked, and the ad wheel's free tutorial spin handed out as its tutorial hands it out.
            user.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.AD_WHEEL));
            user.ModifyProgress(new UnlockFeatureTransaction(UnlockableFeatures.COIN_WHEEL));
            var tracking = new ClaimRewardItemTrackingData();
            commands.Get<ClaimRewardItemCommand>().Execute(new RewardItemConfig(RewardItemType.AdWheelSpin, 1), "tutorial", UnlockableFeatures.AD_WHEEL, false, ref tracking);
            Assert.Equal(1, inventory.GetAdWheelInventory().GetSpinTickets());
            commands.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.AdWheel);
            var dialog = LivesTests.Up<WheelDialogRoot>();
            PlayerLoop.RunFrames(240);

            // The ticket's spin lands on the tutorial's segment and pays it once, twice over while the double ad wheel event runs.
            var now = city.injector.GetInstance<IDateTimeService>().Now(DateTimeType.Server);
            var smallEvent = city.injector.GetInstance<ITimedEventsService>().GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, now);
            int times = smallEvent != null && smallEvent.Type == TimedEventConstants.Type.DoubleAdWheel ? 2 : 1;
            int adPrize = times * adWheel.rewardConfig.ToList()[adWheel.firstSpinIndex].reward.amount;
            int coins = inventory.GetCoins();
            EventSystem.Click(dialog.adWheelPanel.spinPanel.spinButton.gameObject);
            Claim();
            Assert.Equal(coins + adPrize, inventory.GetCoins());
            Assert.Equal(0, inventory.GetAdWheelInventory().GetSpinTickets());
            Assert.Equal(1, inventory.GetAdWheelInventory().GetJackpotBarCounter());

            // No ticket and no ad to watch: the ad wheel does not spin.
            EventSystem.Click(dialog.adWheelPanel.spinPanel.spinButton.gameObject);
            PlayerLoop.RunFrames(120);
            Assert.Null(UnityEngine.Object.FindObjectOfType<WheelRewardsDialogRoot>());
            Assert.Equal(coins + adPrize, inventory.GetCoins());

            // The coin wheel, without a ticket, offers a spin for coins; the bought spin pays its segment once.
            EventSystem.Click(dialog.switchButton.button.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => dialog.coinWheelPanel.gameObject.activeInHierarchy && !dialog.adWheelPanel.gameObject.activeSelf, 600));
            PlayerLoop.RunFrames(10);
            Assert.True(dialog.coinWheelPanel.buyButton.gameObject.activeSelf);
            int coinPrize = coinWheel.rewardConfig.ToList()[coinWheel.firstSpinIndex].reward.amount;
            user.ModifyInventory(new CoinsTransaction(coinWheel.costPerSpin));
            coins = inventory.GetCoins();
            EventSystem.Click(dialog.coinWheelPanel.buyButton.gameObject);
            Claim();
            Assert.Equal(coins - coinWheel.costPerSpin + coinPrize, inventory.GetCoins());
            Assert.Equal(0, inventory.GetCoinWheelInventory().GetSpinTickets());
            Assert.True(dialog.coinWheelPanel.buyButton.gameObject.activeSelf);
        }
    }
}
