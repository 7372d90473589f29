// Helper for the outside-service stand-ins (store, ads, push, sign-in, AutoTune): runs their answers on the next frame,
// in the player loop's Update phase, as the real SDKs answer asynchronously; PlayerLoop.Reset drops what is still queued.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServiceStandIns
{
    internal static class NextFrame
    {
        private static readonly List<Action> _queued = new List<Action>();
        private static bool _hooked;

        internal static void Run(Action action)
        {
            if (!_hooked)
            {
                _hooked = true;
                PlayerLoop.updateHooks += RunQueued;
                PlayerLoop.resetHooks += _queued.Clear;
            }
            _queued.Add(action);
        }

        private static void RunQueued()
        {
            if (_queued.Count == 0)
            {
                return;
            }
            // Answers queued while these run wait for the next frame.
            var due = _queued.ToArray();
            _queued.Clear();
            foreach (var action in due)
            {
                action();
            }
        }
    }
}
