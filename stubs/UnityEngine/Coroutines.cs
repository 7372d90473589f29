// Stand-in for UnityEngine.Coroutine, the yield instructions and AsyncOperation (Unity engine): a coroutine scheduler on the player loop, plus Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal Coroutines.Phase WaitPhase;
        internal Func<bool> Ready;
        internal int YieldFrame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1; return false;
            }
        }
        public override void Reset() { until = -1; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> completedHandlers;
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }
        /// <summary>Marks the operation done and raises completed (stand-ins that finish operations call it).</summary>
        internal void Complete()
        {
            if (isDone) return;
            isDone = true; progress = 1f;
            var h = completedHandlers; completedHandlers = null;
            h?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Frame, Fixed, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            c.Stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in running.Where(c => c.Owner == (object)owner && match(c)).ToArray()) { c.Done = true; running.Remove(c); }
        }

        internal static void Clear() { foreach (var c in running) c.Done = true; running.Clear(); }

        internal static void Resume(Phase phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.Done || c.WaitPhase != phase) continue;
                if (phase == Phase.Frame && Time.frameCount <= c.YieldFrame) continue;
                bool ready;
                try { ready = c.Ready == null || c.Ready(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); continue; }
                if (ready) Step(c);
            }
        }

        static void Finish(Coroutine c) { c.Done = true; running.Remove(c); }

        static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.Done) return;
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                c.YieldFrame = Time.frameCount; c.WaitPhase = Phase.Frame; c.Ready = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        var until = Time.time + w.seconds; c.Ready = () => Time.time >= until - 1e-5f; return;
                    case WaitForEndOfFrame _: c.WaitPhase = Phase.EndOfFrame; return;
                    case WaitForFixedUpdate _: c.WaitPhase = Phase.Fixed; return;
                    case CustomYieldInstruction ci: c.Ready = () => !ci.keepWaiting; return;
                    case Coroutine other: c.Ready = () => other.Done; return;
                    case AsyncOperation op: c.Ready = () => op.isDone; return;
                    case IEnumerator nested: c.Stack.Push(nested); continue;
                    default: return;
                }
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour Owner; public string Name; public float At; public float Rate; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float rate) =>
            entries.Add(new Entry { Owner = owner, Name = name, At = Time.time + Math.Max(0, delay), Rate = rate });
        internal static void Cancel(MonoBehaviour owner, string name) => entries.RemoveAll(e => e.Owner == (object)owner && (name == null || e.Name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => entries.Any(e => e.Owner == (object)owner && (name == null || e.Name == name));
        internal static void Clear() => entries.Clear();

        internal static void Run()
        {
            foreach (var e in entries.Where(x => x.At <= Time.time + 1e-5f).ToArray())
            {
                if (!entries.Contains(e)) continue;
                if (!Object.IsAlive(e.Owner)) { entries.Remove(e); continue; }
                if (e.Rate < 0) entries.Remove(e); else e.At += Math.Max(e.Rate, 1e-4f);
                if (e.Owner.gameObject.activeInHierarchy) Engine.Call(e.Owner, e.Name, null);
            }
        }
    }
}
