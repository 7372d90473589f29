using System;
using System.Linq;
using System.Text;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Levels given as JSON, started by LoadGameplayCommand and played with the gameplay input engine.</summary>
    [Collection("engine")]
    public class ShotTests : IDisposable
    {
        public void Dispose()
        {
            SceneManager.sceneLoaded -= SceneData;
            LaunchTests.CleanUp();
        }

        // Golden hinge on purple bubble 1; purple 2 beside it, yellow 3 beside that. The cannon only spawns purple.
        static string Level(int shots) => @"{""numberOfShots"":" + shots + @",""objectiveType"":0,""objectiveGoal"":1,""heightWhereBubblesEnd"":11,
            ""cannonSpawningRules"":[{""repeatedColorsReductionType"":0,""spawningProbabilities"":[1,0,0,0,0]}],
            ""bubbles"":[{""id"":1,""gridX"":3,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":0,""isGolden"":true}},
             {""id"":2,""gridX"":4,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}},
             {""id"":3,""gridX"":5,""gridY"":10,""colorGroupsMask"":[false,true,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}}]}";

        /// <summary>What the scenes' data would hold where the stand-in has only blanks: the four bubble images
        /// of the extra-shots offer (its packages hold four shots); in the gameplay scene a bubble prefab laid out for
        /// the shot physics (bouncy, as shots keep their speed through bounces), the dropping-hinge effect, the
        /// on-screen sensor, the walls, screen top and floor closing the play area (a shot ends only by matching or by
        /// running out of lives), and the cannon below the board with its camera on it.</summary>
        internal static void SceneData(Scene scene, LoadSceneMode mode)
        {
            foreach (var offer in UnityEngine.Object.FindObjectsOfType<GameplayExtraShotsSinglePackageDialogRoot>(true))
                while (offer.bubbleImages.Count < 4)
                    offer.bubbleImages.Add(new GameObject("Bubble").AddComponent<UnityEngine.UI.Image>());
            if (scene.name != "Gameplay") return;
            var boot = UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>();

            var prefab = new GameObject("Bubble");
            prefab.SetActive(false);
            prefab.tag = Tags.BUBBLE;
            prefab.layer = LayerMask.NameToLayer(Layers.GRID);
            var bubble = prefab.AddComponent<BubbleBehaviour>();
            bubble.collisionCollider.radius = 0.5f;
            bubble.collisionCollider.sharedMaterial = new PhysicsMaterial2D { bounciness = 1f, friction = 0f };
            var preCollision = bubble.preCollisionEventsReporter.gameObject.AddComponent<CircleCollider2D>();
            preCollision.isTrigger = true;
            preCollision.radius = 0.55f;
            boot.bubblesEngine.bubblesPool.prefab = bubble;

            var droppingHinge = new GameObject("DroppingHinge");
            droppingHinge.SetActive(false);
            boot.hingesEngine.droppingHingePool.prefab = droppingHinge.AddComponent<DroppingHingeEffectBehaviour>();

            var sensor = boot.onScreenSensorEngine.colliderEventsReporter.gameObject.AddComponent<BoxCollider2D>();
            sensor.isTrigger = true;
            sensor.offset = new Vector2(5.5f, 7f);
            sensor.size = new Vector2(11f, 24f);
            foreach (var x in new[] { 0f, 11f })
            {
                var wall = new GameObject("Wall") { tag = Tags.WALL };
                wall.transform.position = new Vector3(x, 7f, 0f);
                wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 24f);
            }
            var top = new GameObject("ScreenTop") { layer = LayerMask.NameToLayer(Layers.SCREEN_TOP) };
            top.transform.position = new Vector3(5.5f, 14f, 0f);
            top.AddComponent<BoxCollider2D>().size = new Vector2(11f, 0.2f);
            var floor = new GameObject("Floor");
            floor.transform.position = new Vector3(5.5f, -2f, 0f);
            floor.AddComponent<BoxCollider2D>().size = new Vector2(11f, 0.2f);
            var cannon = boot.cannonEngine;
            foreach (var t in new[] { cannon.cannonBody, cannon.inputAnchor, cannon.aimingLineAnchor }) t.position = new Vector3(4f, 0f, 0f);
            cannon.gameCamera.orthographicSize = 10f;
            cannon.gameCamera.transform.position = new Vector3(5.5f, 8f, -10f);
        }

        /// <summary>Plays ShotTests' level (three bubbles on a golden hinge) until its board is on screen.</summary>
        internal static Context Play(int shots)
        {
            var gameplay = Start(Level(shots));
            var level = gameplay.injector.GetInstance<LevelModel>();
            Assert.Equal(3, level.gridNodeList.Count);
            Assert.Single(level.hingeDataList);
            Assert.True(level.hingeDataList[0].isGolden);
            // The level scrolls to its board before the player shoots.
            Assert.True(PlayerLoop.RunUntil(() => level.gridNodeList.All(n => n.isOnScreen), 60 * 10), "the board never came on screen");
            return gameplay;
        }

        /// <summary>Launches the app, then plays the JSON level as the city starts a level: LoadGameplayCommand.</summary>
        internal static Context Start(string json)
        {
            PlayerLoop.Reset();
            LaunchTests.CleanUp();
            var app = LaunchTests.Launch("Gameplay");
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.ContextOf<GameplayContextBootstrap>().injector.GetInstance<LevelModel>().gridNodeList.Count > 0, 600), "the first level built no board");

            SceneManager.sceneLoaded += SceneData;
            var start = new GameplayStartParameters { levelName = LoadLevelConfigCommand.JSON_PREFIX + Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) };
            var load = app.injector.GetInstance<CommandFactory>().Get<LoadGameplayCommand>();
            var done = EngineTests.Finished((CoroutineRunner)app.injector.GetInstance<ICoroutineRunner>(), load.ExecuteAsync(start));
            Assert.True(EventSystem.Click(Shown<GameplayObjectiveDialogRoot>(r => r.DidAppear).playButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(done, 60 * 60), "the JSON level's gameplay did not start");

            var gameplay = LaunchTests.ContextOf<GameplayContextBootstrap>();
            Assert.Equal(start.levelName, gameplay.injector.GetInstance<LevelModel>().gameplayParameters.levelName);
            return gameplay;
        }

        internal static Vector3 OnScreen(float x, float y)
        {
            return UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>().cannonEngine.gameCamera.WorldToScreenPoint(new Vector3(x, y, 0f));
        }

        internal static T Shown<T>(Func<T, bool> appeared) where T : MonoBehaviour
        {
            T root = null;
            Assert.True(PlayerLoop.RunUntil(() => (root = UnityEngine.Object.FindObjectOfType<T>()) != null && appeared(root), 60 * 60), typeof(T).Name + " was not shown");
            return root;
        }

        [Fact]
        public void TappedShotPopsAThreeMatchDropsTheRestAndTheMetObjectiveEndsInTheResults()
        {
            var gameplay = Play(3);
            var level = gameplay.injector.GetInstance<LevelModel>();
            var state = gameplay.injector.GetInstance<GameplayStateModel>();
            var bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();

            // A tap straight above the cannon, under the two purple bubbles.
            var target = OnScreen(4f, 6f);
            Input.SetMouse(target, true);
            PlayerLoop.RunFrames(3);
            Input.SetMouse(target, false);
            Assert.True(PlayerLoop.RunUntil(() => state.lastShotBubble != null, 30), "the tap shot nothing");
            var shot = state.lastShotBubble;
            Assert.Equal(2, gameplay.injector.GetInstance<CannonModel>().shotsLeft);

            // Near the purples it snaps into the grid under 1 and 2 and the three pop (no pop without the snap);
            // the golden hinge goes with 1 and yellow 3, hung from nothing now, drops.
            Assert.True(PlayerLoop.RunUntil(() => shot.state == BubbleState.Destroyed, 120), "the shot popped nothing");
            Assert.Equal(BubbleState.Destroyed, bubbles[0].state);
            Assert.Equal(BubbleState.Destroyed, bubbles[1].state);
            Assert.Equal(BubbleState.Falling, bubbles[2].state);
            Assert.Empty(level.hingeDataList);
            Assert.True(gameplay.injector.GetInstance<ObjectivesModel>().IsComplete);

            // The met objective ends the level: the results screen (with no ad to double the rewards it comes
            // down to the plain claim button), then back to the city on claim.
            var results = Shown<GameplayResultsRoot>(r => r.DidAppear && r.defaultClaimContainer.alpha == 1f);
            Assert.True(EventSystem.Click(results.defaultClaimButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City"), 60 * 60), "gameplay was not left for the city");
        }

        [Fact]
        public void DraggedShotThatMatchesNothingBouncesUntilItsLivesRunOutAndTheLastShotEndsTheLevel()
        {
            var gameplay = Play(1);
            var level = gameplay.injector.GetInstance<LevelModel>();
            var state = gameplay.injector.GetInstance<GameplayStateModel>();
            var bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();

            // A drag aims up and right at the yellow bubble; the release shoots.
            Input.SetMouse(OnScreen(4.5f, 3f), true);
            PlayerLoop.Frame();
            Input.SetMouse(OnScreen(6f, 8.35f), true);
            PlayerLoop.RunFrames(20);
            Input.SetMouse(OnScreen(6f, 8.35f), false);
            Assert.True(PlayerLoop.RunUntil(() => state.lastShotBubble != null, 30), "the drag shot nothing");
            var shot = state.lastShotBubble;
            Assert.Equal(0, gameplay.injector.GetInstance<CannonModel>().shotsLeft);

            // Purple sticks to nothing yellow: it bounces off the bubble and the walls until its lives run out.
            Assert.True(PlayerLoop.RunUntil(() => shot.state == BubbleState.Destroyed, 60 * 30), "the shot never ended");
            Assert.True(shot.shotHealth <= 0);
            Assert.All(bubbles, b => Assert.Equal(BubbleState.Grid, b.state));
            Assert.False(gameplay.injector.GetInstance<ObjectivesModel>().IsComplete);

            // Out of shots: the extra-shots offer; declined, the level ends without results and goes back to the city.
            var offer = Shown<GameplayExtraShotsSinglePackageDialogRoot>(r => r.DidAppear);
            Assert.True(EventSystem.Click(offer.closeButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City"), 60 * 60), "gameplay was not left for the city");
            Assert.Null(UnityEngine.Object.FindObjectOfType<GameplayResultsRoot>());
        }
    }
}
