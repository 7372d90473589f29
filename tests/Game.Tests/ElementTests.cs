using System;
using System.Collections.Generic;
using System.Linq;
using fenlevio;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>A JSON level of each element kind starts from LoadGameplayCommand, takes a shot and ends.</summary>
    [Collection("engine")]
    public class ElementTests : IDisposable
    {
        public void Dispose()
        {
            SceneManager.sceneLoaded -= ShotTests.SceneData;
            LaunchTests.CleanUp();
        }

        // The shot tests' board (golden hinge on purple 1, purple 2 beside it, yellow 3) with one shot, plus the elements.
        static string Level(string elements, string bubbles = "") => @"{""numberOfShots"":1,""objectiveType"":0,""objectiveGoal"":1,""heightWhereBubblesEnd"":11,
            ""cannonSpawningRules"":[{""repeatedColorsReductionType"":0,""spawningProbabilities"":[1,0,0,0,0]}],
            ""bubbles"":[{""id"":1,""gridX"":3,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":0,""isGolden"":true}},
             {""id"":2,""gridX"":4,""gridY"":10,""colorGroupsMask"":[true,false,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}},
             {""id"":3,""gridX"":5,""gridY"":10,""colorGroupsMask"":[false,true,false,false,false],""hinge"":{""type"":-1,""isGolden"":false}}" + bubbles + "]" + elements + "}";

        // Away from the shot's path, right of the board.
        const string Aside = @"""transform"":{""pos"":{""x"":9,""y"":5},""rot"":{""x"":0,""y"":0,""z"":0,""w"":1},""scl"":{""x"":1,""y"":1}}";

        /// <summary>Plays the level: the shot under the purples pops them with the golden hinge, the met objective
        /// shows the results and their claim goes back to the city.</summary>
        static void PlayToTheEnd(Context gameplay, Action<Context> afterShot = null)
        {
            Assert.True(Shoot(gameplay, 120).shotHealth > 0);
            PlayerLoop.RunFrames(60);
            afterShot?.Invoke(gameplay);
            Assert.True(gameplay.injector.GetInstance<ObjectivesModel>().IsComplete);
            var results = ShotTests.Shown<GameplayResultsRoot>(r => r.DidAppear && r.defaultClaimContainer.alpha == 1f);
            Assert.True(EventSystem.Click(results.defaultClaimButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City"), 60 * 60), "gameplay was not left for the city");
        }

        /// <summary>A tap straight above the cannon, under the purples; runs until the shot has ended.</summary>
        static BubbleData Shoot(Context gameplay, int frames)
        {
            var level = gameplay.injector.GetInstance<LevelModel>();
            var state = gameplay.injector.GetInstance<GameplayStateModel>();
            Assert.True(PlayerLoop.RunUntil(() => level.gridNodeList.Where(n => n.BubbleData != null).All(n => n.isOnScreen), 60 * 10), "the board never came on screen");
            var target = ShotTests.OnScreen(4f, 6f);
            Input.SetMouse(target, true);
            PlayerLoop.RunFrames(3);
            Input.SetMouse(target, false);
            Assert.True(PlayerLoop.RunUntil(() => state.lastShotBubble != null, 30), "the tap shot nothing");
            var shot = state.lastShotBubble;
            Assert.True(PlayerLoop.RunUntil(() => shot.state == BubbleState.Destroyed && state.activeShotBubble == null, frames), "the shot never ended");
            return shot;
        }

        // Bouncers and spikes find the gameplay scene's sprite-removal animator, a rope and a spring clone their links from
        // the link prefab, a collectible's grid node is on its own object, a bomb companion's pool holds bombs: nothing logs an error.
        [Theory]
        [InlineData(@"""bouncers"":[{""id"":10,""type"":2," + Aside + "}]")]
        [InlineData(@"""spikes"":[{""id"":10,""type"":0," + Aside + "}]")]
        [InlineData(@"""ropes"":[{""id"":10,""bubbleRefs"":[2,3]," + Aside + "}]")]
        [InlineData(@"""springs"":[{""id"":10,""type"":0,""strength"":0,""bubbleRefs"":[2,3]," + Aside + "}]")]
        [InlineData(@"""objectiveCollectibles"":[{""id"":10,""gridX"":6,""gridY"":10}]")]
        [InlineData(@"""designatedCompanion"":2")]
        public void LevelWithTheElementStartsIsPlayedAndEnds(string element)
        {
            var errors = new List<string>();
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += log;
            try { PlayToTheEnd(ShotTests.Start(Level("," + element))); }
            finally { Application.logMessageReceived -= log; }
            Assert.Empty(errors);
        }

        // A sliding bouncer on a lone anchor (no rail to another): it has no next anchor to slide to.
        [Fact]
        public void SlidingBouncerOnALoneAnchorStartsIsPlayedAndEnds()
        {
            LevelWithTheElementStartsIsPlayedAndEnds(@"""slidingBouncers"":[{""id"":10,""type"":2,""mass"":1," + Aside + @"}],""slidingHingeAnchors"":[{""id"":20," + Aside + "}]");
        }

        // A bouncer, spikes, a sliding bouncer on its rail of sliding-hinge anchors and two string-bouncer pins with the string
        // between them, low beside the board: the level bottom reaches them as the level scrolls up to its top, and their engines
        // remove them with the scene's sprite-removal animator (a pin or string that is reached takes down the string and both pins).
        [Fact]
        public void BouncersAndSpikesThatTheLevelBottomReachesAreRemoved()
        {
            var errors = new List<string>();
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                var gameplay = ShotTests.Start(Level(@",""bouncers"":[{""id"":10,""type"":2," + Low(9) + @"}],""spikes"":[{""id"":11,""type"":0," + Low(1) + @"}],
                    ""slidingBouncers"":[{""id"":12,""type"":2,""mass"":1," + Low(6) + @"}],""slidingHingeAnchors"":[{""id"":20," + Low(6) + @"},
                    {""id"":21,""referenceId"":20,""transform"":{""pos"":{""x"":7,""y"":2}}}],
                    ""stringBouncers"":[{""id"":13,""referenceId"":14," + Low(3) + @"},{""id"":14," + Low(4) + "}]"));
                // What the scene data would hold: the level bottom, a trigger as wide as the screen under its bottom on the
                // level scroll (with a kinematic body, for its triggers), and the tags and colliders of the round bouncers and spikes
                // (a string's capsule collider is its prefab's).
                var boot = UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>();
                var bottom = boot.levelBottomSensorEngine.gameObject;
                bottom.transform.SetParent(boot.levelScrollEngine.transform);
                bottom.transform.localPosition = new Vector3(5.5f, -4f, 0f);
                bottom.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                var sensor = bottom.AddComponent<BoxCollider2D>();
                sensor.isTrigger = true;
                sensor.size = new Vector2(11f, 1f);
                var bouncer = UnityEngine.Object.FindObjectOfType<SimpleBouncerBehaviour>();
                var spikes = UnityEngine.Object.FindObjectOfType<SpikesBehaviour>();
                var sliding = UnityEngine.Object.FindObjectOfType<SlidingBouncerBehaviour>();
                var pins = UnityEngine.Object.FindObjectsOfType<StringBouncerBehaviour>();
                var connection = UnityEngine.Object.FindObjectOfType<StringBouncerConnectionBehaviour>();
                foreach (var pin in pins) pin.tag = Tags.BOUNCER;
                connection.tag = Tags.BOUNCER;
                bouncer.tag = Tags.BOUNCER;
                spikes.tag = Tags.SPIKE;
                sliding.tag = Tags.SLIDING_BOUNCER;
                var elements = new MonoBehaviour[] { bouncer, spikes, sliding }.Concat(pins).ToArray();
                foreach (var element in elements) element.gameObject.AddComponent<CircleCollider2D>();
                elements = elements.Append(connection).ToArray();
                // The sliding bouncer slides down its rail (where x + y is 9) until the level bottom meets it.
                Assert.True(PlayerLoop.RunUntil(() => sliding.transform.position.x > 6.1f, 60 * 5), "the sliding bouncer never slid");
                Assert.Equal(9f, sliding.transform.position.x + sliding.transform.position.y, 1);

                Assert.True(PlayerLoop.RunUntil(() => elements.All(e => !e.gameObject.activeSelf), 60 * 10), "the level bottom removed nothing");
                Assert.Null(bouncer.data);
                Assert.Null(spikes.data);
                Assert.Null(sliding.data);
                Assert.All(pins, p => Assert.Null(p.data));
                Assert.Null(connection.data);
                PlayToTheEnd(gameplay);
            }
            finally { Application.logMessageReceived -= log; }
            Assert.Empty(errors);
        }

        static string Low(int x) => @"""transform"":{""pos"":{""x"":" + x + @",""y"":3},""rot"":{""x"":0,""y"":0,""z"":0,""w"":1},""scl"":{""x"":1,""y"":1}}";

        [Fact]
        public void SwitchingHingeAndGeyserChangeOnceAShot()
        {
            // Apart from the shot's match, green 4 holds the switching hinge and hangs with green 5 from 5's hinge.
            var gameplay = ShotTests.Start(Level(@",""switchingHinges"":[{""id"":10,""referenceId"":4,""isActive"":true," + Aside + @"}],
                ""geysers"":[{""id"":11,""length"":3,""width"":1,""startsFirst"":true," + Aside + "}]",
                @",{""id"":4,""gridX"":8,""gridY"":10,""colorGroupsMask"":[false,false,true,false,false],""hinge"":{""type"":-1,""isGolden"":false}},
                {""id"":5,""gridX"":9,""gridY"":10,""colorGroupsMask"":[false,false,true,false,false],""hinge"":{""type"":0,""isGolden"":false}}"));
            var hinge = gameplay.injector.GetInstance<SwitchingHingeModel>().switchingHinges.Single();
            var geysers = gameplay.injector.GetInstance<GeyserModel>();
            Assert.True(hinge.isActive);
            PlayToTheEnd(gameplay, _ =>
            {
                Assert.False(hinge.isActive);
                Assert.Equal(1, geysers.currentActiveGeyser.blowCount);
            });
        }

        [Fact]
        public void MiniCannonInTheShotsPathTurnsTheShotBackUntilItsLivesRunOut()
        {
            // A bubble shot does not fire a mini cannon (only fireballs, power-ups and shards do): it bounces off its body.
            var gameplay = ShotTests.Start(Level(@",""miniCannons"":[{""id"":10,""bubbleLoadType"":1,""bubbleColorGroup"":0,
                ""transform"":{""pos"":{""x"":4,""y"":3},""rot"":{""x"":0,""y"":0,""z"":0,""w"":1},""scl"":{""x"":1,""y"":1}}}]"));
            Assert.True(Shoot(gameplay, 60 * 30).shotHealth <= 0);
            Assert.False(gameplay.injector.GetInstance<MiniCannonModel>().activeMiniCannons.Single().hasBeenShot);
            Assert.False(gameplay.injector.GetInstance<ObjectivesModel>().IsComplete);
            var offer = ShotTests.Shown<GameplayExtraShotsSinglePackageDialogRoot>(r => r.DidAppear);
            Assert.True(EventSystem.Click(offer.closeButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City"), 60 * 60), "gameplay was not left for the city");
        }

        [Fact]
        public void TutorialPopupAtLevelStartPlaysItsAnimationAndCloses()
        {
            var gameplay = ShotTests.Start(Level($@",""logic"":{{""logicTriggers"":[{{""id"":20,""triggerType"":2,""senderRef"":21}}],
                ""logicSenders"":[{{""id"":21,""receiverRefs"":[22]}}],""logicReceivers"":[{{""id"":22}}],
                ""tutorialLogics"":[{{""id"":23,""tutorialName"":{(int)TutorialName.PopupMatchThree},""receiverRef"":22}}]}}"));
            var popup = ShotTests.Shown<GameplayTutorialPopupRoot>(r => r.DidAppear && r.closeButton.interactable);
            Assert.True(EventSystem.Click(popup.closeButton.gameObject));
            PlayToTheEnd(gameplay);
        }

        // A pigeon-house level (its objective loads the engine) with the house hung from green 4 far above the board: the
        // culling at level start takes the house out of physics, and it is back once the level scrolls up to it.
        [Fact]
        public void PigeonHouseAboveTheScreenIsOutOfPhysicsUntilTheLevelScrollsUpToIt()
        {
            ShotTests.Start(Level(@",""pigeonHouses"":[{""id"":10,""gridX"":4,""gridY"":39,""bubbles"":[4,-1,-1,-1,-1],""ammo"":0}]",
                @",{""id"":4,""gridX"":4,""gridY"":40,""colorGroupsMask"":[false,false,true,false,false],""hinge"":{""type"":0,""isGolden"":false}}")
                .Replace(@"""objectiveType"":0", @"""objectiveType"":" + (int)ObjectiveType.PigeonHouse));
            var house = UnityEngine.Object.FindObjectOfType<PigeonHouseBehaviour>();
            Assert.DoesNotContain(house.houseCollider, Physics2D.OverlapPointAll(house.transform.position));
            UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>().levelScrollEngine.JumpForward(house.transform.position.y);
            Assert.True(PlayerLoop.RunUntil(() => Physics2D.OverlapPointAll(house.transform.position).Contains(house.houseCollider), 60), "the house never came back into physics");
        }
        }
}
