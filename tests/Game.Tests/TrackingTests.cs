/*
 * Checks the key=value tracking lines that the game writes to the Unity log during a round and at
 * launch. Log keeps each message that starts with "tracking ", and Line parses the latest one for
 * a given call into a map of fields. The test plays a round with one tap, quits it to the city,
 * and compares the round's start and end lines. It then relaunches and compares the tracking and
 * session ids in the new bootstrap line.
 */
using System.Collections.Generic;
using System.Linq;
using fenlevio.foundation;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tracking lines a round and a launch write, through the game's TrackingService.</summary>
    [Collection("engine")]
    public class TrackingTests : System.IDisposable
    {
        /// <summary>
        /// Holds every tracking line logged between construction and Dispose, oldest first.
        /// </summary>
        readonly List<string> _lines = new List<string>();

        public TrackingTests()
        {
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            // Unsubscribing stops this handler from collecting lines after the test ends.
            Application.logMessageReceived -= Log;
            LaunchTests.CleanUp();
        }

        void Log(string condition, string stackTrace, LogType type)
        {
            if (condition.StartsWith("tracking ")) _lines.Add(condition);
        }

        Dictionary<string, string> Line(string call)
        {
            // The spaces on both sides match the call field's whole value, not a prefix.
            // LastOrDefault takes the latest line for that call.
            var line = _lines.LastOrDefault(l => l.Contains(" call=" + call + " "));
            Assert.True(line != null, "no " + call + " line");
            // Each field becomes a dictionary entry; "tracking call=eor move=1" gives {call: eor,
            // move: 1}. Split('=', 2) keeps any later '=' inside the value, and a repeated key
            // throws.
            return line.Substring("tracking ".Length).Split(' ').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        static void Click(string name)
        {
            GameObject target = null;
            // Waits up to 600 frames for the object to exist, then lets it settle for 30 more
            // frames before clicking.
            Assert.True(PlayerLoop.RunUntil(() => (target = GameObject.Find(name)) != null, 600), name + " was not shown");
            PlayerLoop.RunFrames(30);
            Assert.True(EventSystem.Click(target), "nothing handles a click on " + name);
        }

        [Fact]
        public void RoundStartAndEndLinesCarryTheRoundsFiguresAndTheTrackingIdOutlivesTheSession()
        {
            LaunchTests.CleanUp();
            LaunchTests.Launch("Gameplay");
            Click("playButton");
            PlayerLoop.RunFrames(200);
            var gameplay = LaunchTests.ContextOf<GameplayContextBootstrap>();
            // The shot count is read before the tap so the end line's figures can be checked
            // against it.
            int shots = gameplay.injector.GetInstance<CannonModel>().shotsLeft;
            var tap = new Vector3(900f, 1800f, 0f);
            // Holding the press for 3 frames and then releasing it fires exactly one shot.
            Input.SetMouse(tap, true);
            PlayerLoop.RunFrames(3);
            Input.SetMouse(tap, false);
            PlayerLoop.RunFrames(30);
            Click("pauseButton");
            Click("quitButton");
            Assert.True(PlayerLoop.RunUntil(() => LaunchTests.SceneUp("City"), 60 * 60), "the quit round did not go to the city");

            // The start and the end of the round name the same level and round; the end counts the one shot fired.
            var start = Line("sor");
            var end = Line("eor");
            Assert.Equal((start["lvl"], start["lvl_name"]), (end["lvl"], end["lvl_name"]));
            Assert.NotEqual("", start["rid"]);
            Assert.Equal(start["rid"], end["rid"]);
            // With 10 shots at the start, the end line must read mmove=10, move=1 and mvsleft=9.
            Assert.Equal((shots, 1, shots - 1), (int.Parse(end["mmove"]), int.Parse(end["move"]), int.Parse(end["mvsleft"])));
            Assert.Equal("RoundQuitOrCanceled", end["outcome"]);

            // The next launch is a new session of the same player.
            PlayerLoop.Reset();
            // Clearing the lines stops Line from returning a line from the first session.
            _lines.Clear();
            LaunchTests.Launch("Gameplay");
            var next = Line("bootstrap_finished");
            Assert.Equal(start["tid"], next["tid"]);
            Assert.NotEqual(start["sid"], next["sid"]);
        }
    }
}
