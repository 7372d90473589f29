/*
 * Checks two behaviours of buttons. A ButtonSignal dispatches its bound value on a click and
 * follows the latest binding. A held GameplayBottomSkipButton repeats its signal only while scaled
 * time runs.
 */
using System.Collections.Generic;
using fenlevio;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class UiTests
    {
        [Fact]
        public void ClickDispatchesTheButtonSignalWithItsBoundValueAndRebindingMovesIt()
        {
            PlayerLoop.Reset();
            var first = new GameObject("first").AddComponent<Button>();
            var second = new GameObject("second").AddComponent<Button>();
            var signal = new ButtonSignal<int>();
            var got = new List<int>();
            signal.AddListener(got.Add);
            signal.BindToButton(first, 1);
            // Rebinding the same button replaces the value, so a click dispatches 2 and not 1.
            signal.BindToButton(first, 2);
            Assert.True(EventSystem.Click(first.gameObject));
            // Binding to the second button moves the signal off the first one, so the click that
            // follows on first adds nothing.
            signal.BindToButton(second, 3);
            EventSystem.Click(first.gameObject);
            EventSystem.Click(second.gameObject);
            second.interactable = false;
            // A non-interactable button dispatches nothing, which leaves got as exactly [2, 3].
            EventSystem.Click(second.gameObject);
            Assert.Equal(new[] { 2, 3 }, got);
        }

        [Fact]
        public void HeldSkipButtonRepeatsItsSignalOnScaledTimeOnly()
        {
            PlayerLoop.Reset();
            var button = new GameObject("skip").AddComponent<GameplayBottomSkipButton>();
            int dispatched = 0;
            button.isDownSignal.AddListener(() => dispatched++);
            button.OnPointerDown(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            PlayerLoop.RunFrames(30);
            // Holding the button for 30 frames must give 4 or 5 dispatches.
            Assert.InRange(dispatched, 4, 5);

            // With the game paused the 0.1 s block never ends.
            Time.timeScale = 0;
            dispatched = 0;
            PlayerLoop.RunFrames(30);
            // At most one dispatch is allowed while paused.
            Assert.InRange(dispatched, 0, 1);
        }
    }
}
