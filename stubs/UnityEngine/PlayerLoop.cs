// Stand-in for Unity's player loop and UnityEngine.Time (Unity engine): frames of 1/60 s the launcher and tests drive; fixed steps, Update, coroutines, LateUpdate, end of frame, destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame advances time by exactly this amount. Unity instead measures the real time
        /// that passed between frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static Action<float> physicsStep;
        public static event Action updateHooks;
        public static event Action lateUpdateHooks;
        public static event Action resetHooks;

        static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();

        internal static void ScheduleDestroy(Object o, float delay)
        {
            if (delay > 0) timedDestroys.Add((o, Time.time + delay));
            else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            Engine.all.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.live && !b.destroyed);

        static void Each(string message, Func<MonoBehaviour, bool> filter = null)
        {
            foreach (var b in LiveBehaviours().ToArray())
                if (b.live && !b.destroyed && (filter == null || filter(b))) Engine.Message(b, message);
        }

        /// <summary>Runs one frame: scene loads, fixed steps, Start/Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            SceneManager.ProcessPending();
            StartPending();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixed();
                Each("FixedUpdate", b => b.started);
                Hook(physicsStep, Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.EndFixed();
            }
            StartPending();
            Each("Update", b => b.started);
            Hook(updateHooks);
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Frame);
            StartPending();
            Each("LateUpdate", b => b.started);
            Hook(lateUpdateHooks);
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            foreach (var d in timedDestroys.Where(x => x.at <= Time.time).ToArray()) { timedDestroys.Remove(d); ScheduleDestroy(d.obj, 0); }
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0]; destroyQueue.RemoveAt(0);
                Engine.DestroyNow(o);
            }
        }

        /// <summary>Runs each hook on its own; an exception is logged, as Unity logs script exceptions, and the frame goes on.</summary>
        static void Hook(Delegate hooks, params object[] args)
        {
            if (hooks == null) return;
            foreach (var h in hooks.GetInvocationList())
            {
                try { h.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }

        static void StartPending()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var todo = LiveBehaviours().Where(b => !b.started).ToArray();
                if (todo.Length == 0) return;
                foreach (var b in todo) if (b.live && !b.started) { b.started = true; Engine.Message(b, "Start"); }
            }
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>Runs frames until the condition holds (checked before each frame); false when maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Destroys everything and clears scenes, time, coroutines and queues (tests call it between cases).</summary>
        public static void Reset()
        {
            Coroutines.Clear();
            Invokes.Clear();
            Engine.ResetAll();
            timedDestroys.Clear(); destroyQueue.Clear();
            SceneManager.ResetScenes();
            Time.ResetTime();
            resetHooks?.Invoke();
        }

        /// <summary>Sends OnApplicationPause / OnApplicationFocus / OnApplicationQuit to every live behaviour.</summary>
        internal static void Broadcast(string message, object arg)
        {
            foreach (var b in LiveBehaviours().ToArray()) Engine.Send(b, message, arg, arg != null);
        }
        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); Broadcast("OnApplicationFocus", !paused); }
    }

    public static class Time
    {
        static float scaledTime, unscaled, fixedT, realtime, levelStart, dt, udt;
        static float scale = 1f;
        static bool inFixed;
        static int frames;

        internal static void BeginFrame(float frame)
        {
            frames++;
            udt = frame; dt = Math.Min(frame, maximumDeltaTime) * scale;
            scaledTime += dt; unscaled += frame; realtime += frame;
        }
        internal static void BeginFixed() { inFixed = true; fixedT += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
        internal static void LevelLoaded() { levelStart = scaledTime; }
        internal static void ResetTime()
        {
            scaledTime = unscaled = fixedT = realtime = levelStart = dt = udt = 0; scale = 1; frames = 0; inFixed = false;
            fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
        }

        public static float time => inFixed ? fixedT : scaledTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledTime => unscaled;
        public static float unscaledDeltaTime => udt;
        /// <summary>
        /// This returns the raw scaled frame delta, while Unity smooths this value over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => dt;
        public static float fixedTime => fixedT;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
        public static int frameCount => frames;
        /// <summary>
        /// This grows by the fixed frame length on each frame instead of following the wall clock
        /// as Unity does.
        /// </summary>
        public static float realtimeSinceStartup => realtime;
        public static float timeSinceLevelLoad => scaledTime - levelStart;
    }
}
