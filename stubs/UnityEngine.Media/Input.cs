// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine): mouse and touch state the launcher sets; a change takes effect from the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        // One state change: what the input is from frame `frame` on.
        struct MouseState
        {
            public int frame;
            public Vector3 position;
            public bool down;
        }

        static readonly List<MouseState> _mouse = new List<MouseState>();
        static Touch[] _touches = new Touch[0];
        static Touch[] _previousTouches = new Touch[0];
        static int _touchesFrame;

        static Input()
        {
            PlayerLoop.resetHooks += ResetState;
        }

        // The frame the next Update runs in: the player loop counts the frame up before Update.
        static int NextFrame => Time.frameCount + 1;

        /// <summary>The launcher's mouse: pointer position (pixels) and whether button 0 is held, from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            var frame = NextFrame;
            _mouse.RemoveAll(m => m.frame >= frame);
            _mouse.Add(new MouseState { frame = frame, position = position, down = down });
            // Only the state in force and the one before it matter.
            while (_mouse.Count > 3)
            {
                _mouse.RemoveAt(0);
            }
        }

        /// <summary>The launcher's touches, from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            _previousTouches = CurrentTouches;
            _touches = touches ?? new Touch[0];
            _touchesFrame = NextFrame;
        }

        // The state in force at `frame` (index into _mouse, or -1 for none).
        static int StateAt(int frame)
        {
            for (var i = _mouse.Count - 1; i >= 0; i--)
            {
                if (_mouse[i].frame <= frame)
                {
                    return i;
                }
            }
            return -1;
        }

        static bool DownAt(int frame)
        {
            var i = StateAt(frame);
            return i >= 0 && _mouse[i].down;
        }

        public static Vector3 mousePosition
        {
            get
            {
                var i = StateAt(Time.frameCount);
                return i >= 0 ? _mouse[i].position : Vector3.zero;
            }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && DownAt(Time.frameCount);
        }

        public static bool GetMouseButtonDown(int button)
        {
            var now = Time.frameCount;
            return button == 0 && DownAt(now) && !DownAt(now - 1);
        }

        public static bool GetMouseButtonUp(int button)
        {
            var now = Time.frameCount;
            return button == 0 && !DownAt(now) && DownAt(now - 1);
        }

        static Touch[] CurrentTouches => Time.frameCount >= _touchesFrame ? _touches : _previousTouches;

        public static int touchCount => CurrentTouches.Length;

        public static Touch[] touches => (Touch[])CurrentTouches.Clone();

        public static Touch GetTouch(int index)
        {
            return CurrentTouches[index];
        }

        internal static void ResetState()
        {
            _mouse.Clear();
            _touches = new Touch[0];
            _previousTouches = new Touch[0];
            _touchesFrame = 0;
        }
    }
}
