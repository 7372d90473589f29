using System;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The in-game wheel: a lost level offers it from the extra-shots dialog, and its extra shots land in the cannon.</summary>
    [Collection("engine")]
    public class IngameWheelTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>
        /// What the dialog scenes hold and placeholders cannot give: the wheel's eight
        /// segments, whose flash is over at once (the scene's particles would run on unscaled time while the game is paused).
        /// </summary>
        static void SceneData(Scene scene, LoadSceneMode mode)
        {
            foreach (var root in scene.GetRootGameObjects())
            {
                var wheel = root.GetComponentInChildren<SpinningWheelBehaviour>(true);
                if (scene.name != "IngameWheelDialog" || wheel == null || wheel.wheelEntryList.Count > 0) continue;
                Segments<IngameSpinningWheelSegmentBehaviour>(wheel);
            }
        }

        /// <summary>Fills the wheel up to its eight segments of the given kind, each with its flash over at once.</summary>
        internal static void Segments<T>(SpinningWheelBehaviour wheel) where T : SpinningWheelSegmentBehaviour
        {
            for (int i = wheel.wheelEntryList.Count; i < 8; i++)
            {
                var segment = new GameObject("segment" + i).AddComponent<T>();
                segment.transform.SetParent(wheel.wheelTransform);
                var flash = segment.flashParticleSystem.main;
                flash.duration = 0f;
                wheel.wheelEntryList.Add(segment);
            }
        }

        /// <summary>The player taps a tutorial highlight once it takes taps.</summary>
        static void TapHighlight()
        {
            var highlight = UnityEngine.Object.FindObjectOfType<HighlightAreaRoot>();
            if (highlight != null && highlight.wholeScreenButton.gameObject.activeInHierarchy)
                EventSystem.Click(highlight.wholeScreenButton.gameObject);
        }

        [Fact]
        public void LostLevelIntroducesTheWheelWhoseSpinAddsItsExtraShotsAndBlocksTheNextSpinUnlessBoughtWithCoins()
        {
            LaunchTests.CleanUp();
            SceneManager.sceneLoaded += SceneData;
            try
            {
                var app = LaunchTests.Launch("Gameplay");
                var gameplay = LaunchTests.ContextOf<GameplayContextBootstrap>();
                Assert.True(PlayerLoop.RunUntil(() => gameplay.injector.GetInstance<LevelModel>().gridNodeList.Count > 0, 600));
                var user = app.injector.GetInstance<UserDataModel>();
                var commands = gameplay.injector.GetInstance<CommandFactory>();

                // The wheel's config as the server sends it: unlocked from the first level, extra shots on the tutorial's forced first spin.
                var config = app.injector.GetInstance<ConfigService>().GetConfig<IngameWheelConfig>();
                config.unlockLevel = 1;
                config.rewardConfig.order.Clear();
                string[] rewards = { "Coins", "Lives", "None", "ExtraShots", "Coins", "ExtraShots", "Lives", "None" };
                for (int i = 0; i < rewards.Length; i++)
                {
                    config.rewardConfig.order.Add("slice" + i);
                    config.rewardConfig.entries["slice" + i] = new WheelEntryConfig { reward = new RewardItemConfig { type = rewards[i], amount = 2 } };
                }
                config.probabilityMap["Normal"] = 1f;

                // Out of shots, the level is lost: the wheel's tutorial opens the extra-shots dialog, the player taps its wheel
                // button and then the wheel's spin button when highlighted, and the tutorial spins.
                var cannon = gameplay.injector.GetInstance<CannonModel>();
                cannon.shotsLeft = 0;
                var failed = commands.Get<ObjectiveFailedSequenceCommand>();
                var done = EngineTests.Finished((CoroutineRunner)gameplay.injector.GetInstance<ICoroutineRunner>(), failed.ExecuteAsync(new GameplayResultsParameters()));
                Assert.True(PlayerLoop.RunUntil(() => { TapHighlight(); return done(); }, 60 * 60), "the lost level's extra-shots sequence did not end");

                // The won package's four bubbles fly into the cannon and the level goes on.
                Assert.True(failed.HasPurchasedExtraShots);
                Assert.Equal(4, cannon.shotsLeft);
                Assert.Equal(4, cannon.extraShotsBought);
                Assert.True(user.GetProgress().IsTutorialCompleted(Tutorials.INGAME_WHEEL));

                // The spin blocks the next one for the configured time. Reopened from the extra-shots dialog's wheel button, the
                // wheel shows its cooldown and its spin button does nothing; a spin bought for the spin cost in coins unblocks it.
                var wheelInventory = user.GetInventory().GetIngameWheelInventory();
                var blockedUntil = wheelInventory.NextSpinTime();
                Assert.InRange((blockedUntil - DateTime.UtcNow).TotalSeconds, config.blockNextSpinDurationInSeconds - 120, config.blockNextSpinDurationInSeconds);
                var panelConfig = new GameplayExtraShotsDialogRoot.ExtraShotsPanelConfig { packages = commands.Get<PrepareExtraShotsPanelConfigCommand>().Execute() };
                commands.Get<ShowModalDialogCommand<GameplayExtraShotsDialogRoot, GameplayExtraShotsDialogRoot.Result>>()
                    .ExecuteAsync(root => root.Configure(panelConfig, gameplay.injector.GetInstance<LevelModel>().gameplayParameters, false));
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameplayExtraShotsDialogRoot>() != null, 600));
                PlayerLoop.RunFrames(60);
                EventSystem.Click(UnityEngine.Object.FindObjectOfType<GameplayExtraShotsDialogRoot>().ingameWheelButton.gameObject);
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<IngameWheelDialogRoot>() != null, 600));
                PlayerLoop.RunFrames(60);
                var wheel = UnityEngine.Object.FindObjectOfType<IngameWheelDialogRoot>();
                Assert.True(wheel.cooldownPanel.gameObject.activeSelf);
                EventSystem.Click(wheel.spinPanel.spinButton.gameObject);
                PlayerLoop.RunFrames(60);
                Assert.False(wheel.spinPanel.IsSpinning());
                Assert.Equal(blockedUntil, wheelInventory.NextSpinTime());

                // A new player has no coins (billing stays unpaid); these are coins earned, as a level's reward gives them.
                user.ModifyInventory(new CoinsTransaction(config.spinCost + 5));
                int coins = user.GetInventory().GetCoins();
                EventSystem.Click(wheel.buySpinButton.gameObject);
                PlayerLoop.RunFrames(60);
                Assert.Equal(coins - config.spinCost, user.GetInventory().GetCoins());
                Assert.True(wheelInventory.NextSpinTime() <= DateTime.UtcNow);
                Assert.False(wheel.cooldownPanel.gameObject.activeSelf);
            }
            finally
            {
                SceneManager.sceneLoaded -= SceneData;
            }
        }

        [Fact]
        public void ResultsAdWheelDoublesOnlyTheGatheredResourcesItPays()
        {
            LaunchTests.CleanUp();
            var app = LaunchTests.Launch("Gameplay");
            var gameplay = LaunchTests.ContextOf<GameplayContextBootstrap>();
            Assert.True(PlayerLoop.RunUntil(() => gameplay.injector.GetInstance<LevelModel>().gridNodeList.Count > 0, 600));
            var user = app.injector.GetInstance<UserDataModel>();
            var commands = gameplay.injector.GetInstance<CommandFactory>();
            var config = app.injector.GetInstance<ConfigService>().GetConfig<GameplayResultAdWheelConfig>();

            // A won level's results: 50 coins, 10 common and 4 rare resources gathered; the results' ad wheel is built from them.
            var results = new GameplayResultsParameters { oneTimeRewards = new LevelTierRewards { coins = 50 } };
            results.gatheredResources.AddResource(new Resource(Resource.Type.Common, 10));
            results.gatheredResources.AddResource(new Resource(Resource.Type.Rare, 4));
            var segments = commands.Get<GameplayWheelCalculateSegmentDataListCommand>().Execute(config, results);
            int Segment(RewardItemType type) => segments.FindIndex(s => s.reward.GetRewardType() == type);

            // The double-coins segment pays the coins again and leaves the gathered resources as they are.
            int coins = user.GetInventory().GetCoins();
            commands.Get<GameplayResultAdWheelSpinCommand>().Execute(segments, Segment(RewardItemType.GameplayResultDoubleCoins), results);
            Assert.Equal(coins + 50, user.GetInventory().GetCoins());
            Assert.Equal(10, results.gatheredResources.GetAmountOfType(Resource.Type.Common));
            Assert.Equal(4, results.gatheredResources.GetAmountOfType(Resource.Type.Rare));

            // The common-resource segment doubles the common resources alone.
            commands.Get<GameplayResultAdWheelSpinCommand>().Execute(segments, Segment(RewardItemType.CommonResource), results);
            Assert.Equal(20, results.gatheredResources.GetAmountOfType(Resource.Type.Common));
            Assert.Equal(4, results.gatheredResources.GetAmountOfType(Resource.Type.Rare));
        }
    }
}
