using System;
using System.Linq;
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
    /// <summary>A round out of shots buys extra shots with coins, and the pause menu's restart starts it over.</summary>
    [Collection("engine")]
    public class RoundTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>What the extra-shots package animation's scene holds: the box's five frames of art.</summary>
        static void SceneData(Scene scene, LoadSceneMode mode)
        {
            foreach (var box in UnityEngine.Object.FindObjectsOfType<GameplayExtraShotsPackageAnimationRoot>(true))
                if (box.boxFrontTextures.Length < 5)
                {
                    box.boxFrontTextures = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
                    box.boxBackTextures = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
                }
        }

        [Fact]
        public void ExtraShotsBoughtWithCoinsAddTheirShotsAndRestartStartsANewRoundWithFullShotsForALife()
        {
            var gameplay = ShotTests.Play(3);
            var user = LaunchTests.AppContext().injector.GetInstance<UserDataModel>();
            var cannon = gameplay.injector.GetInstance<CannonModel>();

            SceneManager.sceneLoaded += SceneData;

            // The last shot gone, the level offers extra shots; coins earned (as a level's reward gives them) buy the package.
            cannon.shotsLeft = 0;
            var offer = ShotTests.Shown<GameplayExtraShotsSinglePackageDialogRoot>(r => r.DidAppear);
            user.ModifyInventory(new CoinsTransaction(1000));
            int coins = user.GetInventory().GetCoins();
            Assert.True(EventSystem.Click(offer.buyPackageButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => cannon.shotsLeft > 0, 60 * 30), "the bought shots did not reach the cannon");
            Assert.True(user.GetInventory().GetCoins() < coins);
            Assert.Equal(cannon.extraShotsBought, cannon.shotsLeft);

            // Pause, restart: a new round of the same level with its full shots, its life at risk; the next restart
            // spends the life of the round it abandons.
            var lives = user.GetInventory().GetLivesModel();
            int before = lives.GetLives();
            for (int restart = 0; restart < 2; restart++)
            {
                Assert.True(EventSystem.Click(GameObject.Find("pauseButton")));
                var pause = ShotTests.Shown<GameplayPauseDialogRoot>(r => r.DidAppear);
                Assert.True(EventSystem.Click(pause.pausePanel.restartButton.gameObject));
                Context again = null;
                Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>() != null
                    && (again = LaunchTests.ContextOf<GameplayContextBootstrap>()) != gameplay && again.injector.GetInstance<LevelModel>().gridNodeList.Count == 3, 60 * 30), "no new round started");
                gameplay = again;
                Assert.Equal(3, gameplay.injector.GetInstance<CannonModel>().shotsLeft);
                Assert.True(lives.IsAtRiskOfLosingLife());
                Assert.Equal(before - restart, lives.GetLives());
                Assert.True(EventSystem.Click(ShotTests.Shown<GameplayObjectiveDialogRoot>(r => r.DidAppear).playButton.gameObject));
                PlayerLoop.RunFrames(60);
            }
        }
    }
}
