using fenlevio.gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class TweenTests
    {
        [Fact]
        public void SkipMessageFadesInAfterItsDelayAndHidesItselfWhenItsFadeOutCompletes()
        {
            PlayerLoop.Reset();
            var message = new GameObject("skip message").AddComponent<GameplayScrollSkipMessage>();
            // UI sequences run on real time, so a paused game does not hold them.
            Time.timeScale = 0;
            message.Show();
            PlayerLoop.RunFrames(55);
            Assert.Equal(0f, message.canvasGroup.alpha);
            PlayerLoop.RunFrames(25);
            Assert.Equal(1f, message.canvasGroup.alpha);

            // Hiding while a new fade-in still waits kills it: the message fades out, deactivates and stays transparent.
            message.Show();
            PlayerLoop.RunFrames(30);
            message.Hide();
            Assert.True(PlayerLoop.RunUntil(() => !message.gameObject.activeSelf, 25));
            PlayerLoop.RunFrames(60);
            Assert.Equal(0f, message.canvasGroup.alpha);
        }
    }
}
