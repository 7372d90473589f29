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
    /// <summary>Issue 21: the three boosts, pressed on the gameplay's boost buttons with one of each in the inventory.</summary>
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

        static void Tap(Vector3 world)
        {
            var screen = ShotTests.OnScreen(world.x, world.y);
            Input.SetMouse(screen, true);
            PlayerLoop.RunFrames(3);
            Input.SetMouse(screen, false);
        }

        [Fact]
        public void RemoveHingeUsesOneBoostAndDropsTheBubblesItsHingeHeld()
        {
            // Remove hinge: a tap on the golden hinge takes it off, and the bubbles it held drop.
            var (gameplay, user) = PressBoost(BoostType.RemoveHinge, UnlockableFeatures.REMOVE_HINGE_BOOST);
            var level = gameplay.injector.GetInstance<LevelModel>();
            var bubbles = level.gridNodeList.Select(n => n.BubbleData).ToArray();
            Tap(gameplay.injector.GetInstance<IHingesEngine>().GetHingePosition(level.hingeDataList[0]));
            Assert.True(PlayerLoop.RunUntil(() => level.hingeDataList.Count == 0, 600), "the hinge was not removed");
            Assert.True(PlayerLoop.RunUntil(() => bubbles.All(b => b.state != BubbleState.Grid), 600), "the unhinged bubbles did not drop");
            Assert.Equal(0, user.GetInventory().GetBoostAmount(BoostType.RemoveHinge));
        }
    }
}
