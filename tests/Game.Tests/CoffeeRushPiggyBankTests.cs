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
    /// <summary>The coffee rush won by reaching the next blocker, and the piggy bank filled by won levels.</summary>
    [Collection("engine")]
    public class CoffeeRushPiggyBankTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void CoffeeRushQualifiedNearABlockerPaysItsRewardOnceTheBlockerIsReached()
        {
            // The content server's city 1, whose first blockers are at levels 5 and 6 (set once the player is saved,
            // as saving cleans up).
            LivesTests.SavePlayer();
            Environment.SetEnvironmentVariable("GAME_CDN_URL", CityTests.CdnUrl());
            PlayerLoop.Reset();
            var city = LivesTests.OpenCity();
            var user = city.injector.GetInstance<UserDataModel>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var clock = city.injector.GetInstance<IDateTimeService>();
            var rush = user.GetProgress().GetCoffeeRushProgress();

            // The server's config opens the rush from the first level; the player, at level 3 and so within
            // the configured levels (3) before the first blocker (level 5), qualifies.
            var config = city.injector.GetInstance<ConfigService>().GetConfig<CoffeeRushConfig>();
            config.unlockLevel = 1;
            for (int level = 2; level <= 3; level++)
                commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, level), new LevelProgress(1, 100));
            commands.Get<CheckForNewCoffeeRushQualificationCommand>().Execute();
            Assert.True(CoffeeRushQueries.IsInQualificationPhase(rush, clock));

            // Short of the blocker the next city visit pays nothing.
            int coins = user.GetInventory().GetCoins();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 4), new LevelProgress(1, 100));
            commands.Get<CityStartupCoffeeRushRewardCommand>().ExecuteAsync();
            PlayerLoop.RunFrames(60);
            Assert.Equal(coins, user.GetInventory().GetCoins());
            Assert.False(CoffeeRushQueries.HasCoffeeRush(rush));

            // The blocker's level won, the next visit pays the monument reward and starts the rush, once.
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 5), new LevelProgress(1, 100));
            commands.Get<CityStartupCoffeeRushRewardCommand>().ExecuteAsync();
            var rewards = LivesTests.Up<RewardsDialogRoot>();
            Assert.Equal(coins + config.monumentReward.amount, user.GetInventory().GetCoins());
            Assert.True(CoffeeRushQueries.HasCoffeeRush(rush));
            EventSystem.Click(rewards.claimButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => rewards == null, 600));
            commands.Get<CityStartupCoffeeRushRewardCommand>().ExecuteAsync();
            PlayerLoop.RunFrames(60);
            Assert.Null(UnityEngine.Object.FindObjectOfType<RewardsDialogRoot>());
            Assert.Equal(coins + config.monumentReward.amount, user.GetInventory().GetCoins());
        }

        [Fact]
        public void CoffeeRushKeepsItsIdAndClaimedRewardThroughASyncOfTheSameProgress()
        {
            // A player whose rush started, its qualification reward claimed, writes the progress to the key-value store.
            UserDataTests.FreshDevice();
            var context = UserDataTests.UserDataContext();
            var user = UserDataTests.Load(context);
            var clock = context.injector.GetInstance<IDateTimeService>();
            var config = context.injector.GetInstance<ConfigService>().GetConfig<CoffeeRushConfig>();
            user.ModifyProgress(new CreateNewCoffeeRushQualificationTransaction(clock, config));
            user.ModifyProgress(new CreateNewCoffeeRushTransaction(clock, config));
            var remote = context.injector.GetInstance<RemoteUserDataService>();
            remote.WriteDataToServer();
            PlayerLoop.RunFrames(2);

            // The next sync fetches the same progress back and merges it: the rush keeps its id and its claimed reward.
            remote.MarkDataAsUnfetched();
            Assert.True(remote.FetchIfServerHasUnmergedData());
            Assert.True(PlayerLoop.RunUntil(() => !remote.IsFetching(), 3));
            Assert.True(remote.SwitchToPendingData());
            var rush = user.GetProgress().GetCoffeeRushProgress();
            Assert.Equal(1, rush.GetCoffeeRushId());
            Assert.True(rush.HasClaimedQualificationReward());
        }

        [Fact]
        public void PiggyBankFillsWithWonLevelsAndCannotBeBoughtBelowItsMinimum()
        {
            // A new player who has a piggy bank starts the first level.
            LaunchTests.CleanUp();
            var seed = UserDataTests.UserDataContext();
            UserDataTests.Load(seed).ModifyProgress(new CreateNewPiggyBankTransaction());
            seed.injector.GetInstance<CommandFactory>().Get<ForceSaveUserDataCommand>().Execute();
            PlayerLoop.Reset();
            var app = LaunchTests.Launch("Gameplay");
            var gameplay = LaunchTests.ContextOf<GameplayContextBootstrap>();
            Assert.True(PlayerLoop.RunUntil(app.injector.GetInstance<ContextModel>().IsCurrentContextValid, 600));
            Assert.True(PlayerLoop.RunUntil(() => gameplay.injector.GetInstance<LevelModel>().gridNodeList.Count > 0, 600));
            var user = app.injector.GetInstance<UserDataModel>();
            var commands = gameplay.injector.GetInstance<CommandFactory>();
            var piggy = user.GetProgress().GetPiggyBankProgress();
            var config = app.injector.GetInstance<ConfigService>().GetConfig<PiggyBankConfig>();
            Assert.True(piggy.HasPiggyBank());
            Assert.Equal(0, piggy.GetPiggyBankAmount());

            // The level won: its results and rewards, as the end state compiles and awards them, put the first tier's coins in.
            var objectives = gameplay.injector.GetInstance<ObjectivesModel>();
            objectives.progress = objectives.goal;
            var results = commands.Get<CompileGameplayResultsCommand>().Execute();
            commands.Get<AwardLevelRewardsCommand>().Execute(results);
            Assert.Equal(config.firstTierRewardAmount, piggy.GetPiggyBankAmount());

            // Below the minimum the dialog's buy button stays off; once more levels have filled it to the minimum, it is on.
            PiggyBankDialogRoot Open()
            {
                    commands.Get<ShowPiggyBankDialogCommand>().ExecuteAsync();
                var dialog = LivesTests.Up<PiggyBankDialogRoot>();
                Assert.True(PlayerLoop.RunUntil(() => dialog.buyButton.gameObject.activeSelf, 600), "the store's product did not come");
                return dialog;
            }
            var below = Open();
            Assert.False(below.buyButton.interactable);
            EventSystem.Click(below.closeButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => below == null, 600));
            user.ModifyProgress(new AddPiggyBankRewardTransaction(config.minRewardThreshold - config.firstTierRewardAmount));
            Assert.True(Open().buyButton.interactable);
        }
    }
}
