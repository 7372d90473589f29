using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The quest log the city fills, a coin quest counted by the coins spent, and its reward claimed from the quest dialog.</summary>
    [Collection("engine")]
    public class QuestTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void CityFillsTheQuestLogFromKnownIdsAndTheCoinQuestAdvancesWithCoinsSpentAndPaysOnceDone()
        {
            var city = LivesTests.LaunchCity();
            var user = city.injector.GetInstance<UserDataModel>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var quests = user.GetProgress().GetQuestProgress();
            Assert.Empty(quests.GetCurrentQuests());

            // The server's quest config unlocks quests from the first level, and its hard list names a quest this build lacks.
            var config = city.injector.GetInstance<ConfigService>().GetConfig<QuestConfig>();
            config.unlockLevel = 1;
            config.questsByDifficulty["Hard"] = new[] { "retired_quest", "hard_spend" };
            commands.Get<CityStartupCheckForQuestLogPopulationCommand>().Execute();
            var hard = quests.GetCurrentQuest(QuestDifficulty.Hard);
            Assert.Equal("hard_spend", hard.quest.questId);
            Assert.Equal(3, quests.GetCurrentQuests().Count);

            // It starts after its wait, which the player skips for coins; those coins count toward nothing.
            int needed = hard.quest.neededAmountX;
            user.ModifyInventory(new CoinsTransaction(config.GetSkipCooldownPrices(QuestDifficulty.Hard) + needed));
            commands.Get<SkipWaitTimerForQuestCommand>().ExecuteAsync(QuestDifficulty.Hard);
            PlayerLoop.RunFrames(2);
            Assert.Equal(needed, user.GetInventory().GetCoins());
            Assert.Equal(0, quests.GetCurrentQuest(QuestDifficulty.Hard).currentAmount);

            // Coins spent then count toward it until it is done.
            var tracking = new HardCurrencyFlowTrackingData("shop", "test");
            commands.Get<SpendCoinsCommand>().ExecuteAsync(needed - 1, tracking);
            Assert.Equal(needed - 1, quests.GetCurrentQuest(QuestDifficulty.Hard).currentAmount);
            Assert.False(city.injector.GetInstance<IQuestCityQueries>().HasClaimableQuests());
            commands.Get<SpendCoinsCommand>().ExecuteAsync(1, tracking);
            Assert.True(city.injector.GetInstance<IQuestCityQueries>().HasClaimableQuests());

            // The quest dialog pays the finished quest's rewards once and puts a new hard quest in its place.
            int coins = user.GetInventory().GetCoins();
            int paid = hard.rewards.Find(r => r.GetRewardType() == RewardItemType.Coins).amount;
            commands.Get<ShowQuestDialogCommand>().ExecuteAsync();
            var rewards = LivesTests.Up<RewardsDialogRoot>();
            Assert.Equal(coins + paid, user.GetInventory().GetCoins());
            EventSystem.Click(rewards.claimButton.gameObject);
            PlayerLoop.RunFrames(120);
            Assert.Equal(coins + paid, user.GetInventory().GetCoins());
            Assert.NotSame(hard, quests.GetCurrentQuest(QuestDifficulty.Hard));
            Assert.Equal(0, quests.GetCurrentQuest(QuestDifficulty.Hard).currentAmount);
            Assert.False(city.injector.GetInstance<IQuestCityQueries>().HasClaimableQuests());
        }
    }
}
