using System;
using System.Linq;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The three boosts, pressed on the gameplay's boost buttons with one of each in the inventory.</summary>
    [Collection("engine")]
    public class BoostTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>Plays ShotTests' level with one boost of the type unlocked and held, and presses its button.</summary>
        static (Context gameplay, UserDataModel user) PressBoost(BoostType type, string feature)
        {
            var gameplay = ShotTests.Play(3);
            var user = LaunchTests.AppContext().injector.GetInstance<UserDataModel>();
            // Unlocked as the boost's unlock tutorial unlocks it; one boost bought.
            gameplay.injector.GetInstance<CommandFactory>().Get<UnlockFeatureCommand>().Execute(feature);
            gameplay.injector.GetInstance<GameplayUISignals>().toUI.unlockBoostButton.Dispatch(type);
            user.ModifyInventory(new BoostTransaction(type, 1 - user.GetInventory().GetBoostAmount(type)));
            var bottom = UnityEngine.Object.FindObjectOfType<GameplayUIRoot>().bottomView;
            var button = type == BoostType.RemoveHinge ? bottom.removeHingeButton : type == BoostType.Fireball ? bottom.fireballButton : bottom.bombRushButton;
            Assert.True(EventSystem.Click(button.button.gameObject));
            PlayerLoop.RunFrames(30);
            return (gameplay, user);
        }

        /// <summary>What the fireball engines' scenes hold and placeholders cannot give: the fireball prefab with its body and
        /// colliders, and the fireball cannon where the cannon is, with its camera on it (as ShotTests lays the cannon out).</summary>
        static void FireballSceneData()
        {
            var prefab = new GameObject("Fireball");
            prefab.SetActive(false);
            var fireball = prefab.AddComponent<FireballBehaviour>();
            fireball.rigidBody2d = prefab.AddComponent<Rigidbody2D>();
            fireball.rigidBody2d.gravityScale = 0f;
            fireball.phyiscsCollider2d = prefab.AddComponent<CircleCollider2D>();
            fireball.phyiscsCollider2d.radius = 0.4f;
            fireball.triggerCollider2d = prefab.AddComponent<CircleCollider2D>();
            fireball.triggerCollider2d.radius = 1f;
            fireball.triggerCollider2d.isTrigger = true;
            fireball.colliderEventsReporter = prefab.AddComponent<ColliderEventsReporter>();
            fireball.maintainSpeedBehaviour = prefab.AddComponent<MaintainSpeedBehaviour>();
            fireball.maintainSpeedBehaviour.rigidBody = fireball.rigidBody2d;
            UnityEngine.Object.FindObjectOfType<FireballProjectileEngine>().fireballBehaviourPool.prefab = fireball;
            var cannon = UnityEngine.Object.FindObjectOfType<FireballCannonEngine>();
            foreach (var t in new[] { cannon.cannonBody, cannon.inputAnchor, cannon.aimingLineAnchor }) t.position = new Vector3(4f, 0f, 0f);
            cannon.gameCamera.orthographicSize = 10f;
            cannon.gameCamera.transform.position = new Vector3(5.5f, 8f, -10f);
        }

        static void Tap(Vector3 world)
        {
            var screen = ShotTests.OnScreen(world.x, world.y);
            Input.SetMouse(screen, true);
            PlayerLoop.RunFrames(3);
            Input.SetMouse(screen, false);
        }

        [Fact]
        public void RemoveHingeFireballAndBombRushEachUseOneBoostAndChangeTheBoard()
        {
            // Remove hinge: a tap on the golden hinge takes it off, and the bubbles it held drop.
            var (gameplay, user) = PressBoost(BoostType.RemoveHinge, UnlockableFeatures.REMOVE_HINGE_BOOST);
            var level = gameplay.injector.GetInstance<LevelModel>();
            var bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();
            Tap(gameplay.injector.GetInstance<IHingesEngine>().GetHingePosition(level.hingeDataList[0]));
            Assert.True(PlayerLoop.RunUntil(() => level.hingeDataList.Count == 0, 600), "the hinge was not removed");
            Assert.True(PlayerLoop.RunUntil(() => bubbles.All(b => b.state != BubbleState.Grid), 600), "the unhinged bubbles did not drop");
            Assert.Equal(0, user.GetInventory().GetBoostAmount(BoostType.RemoveHinge));

            // Fireball: a tap aims it up at the purple bubbles, and the bubbles it burns are gone.
            (gameplay, user) = PressBoost(BoostType.Fireball, UnlockableFeatures.FIREBALL_BOOST);
            FireballSceneData();
            level = gameplay.injector.GetInstance<LevelModel>();
            bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();
            Tap(new Vector3(4f, 6f, 0f));
            Assert.True(PlayerLoop.RunUntil(() => bubbles[0].state != BubbleState.Grid, 600), "the fireball burnt nothing");
            Assert.True(PlayerLoop.RunUntil(() => user.GetInventory().GetBoostAmount(BoostType.Fireball) == 0, 600), "the fireball was not used");

            // Bomb rush: its button puts bombs on bubbles and sets them off.
            (gameplay, user) = PressBoost(BoostType.BombRush, UnlockableFeatures.BOMB_RUSH_BOOST);
            level = gameplay.injector.GetInstance<LevelModel>();
            bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();
            Assert.True(EventSystem.Click(UnityEngine.Object.FindObjectOfType<BombRushButtonEngine>().inputButton.gameObject));
            Assert.True(PlayerLoop.RunUntil(() => bubbles.Any(b => b.state != BubbleState.Grid), 600), "the bombs blew up nothing");
            Assert.True(PlayerLoop.RunUntil(() => user.GetInventory().GetBoostAmount(BoostType.BombRush) == 0, 600), "the bomb rush was not used");
        }
    }
}
