// Stand-in for Alsanor.ThreadSafe (the maker's main-thread dispatcher): work queued from any thread runs in the next
// frame's Update of a hidden dispatcher object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.ThreadSafe
{
    public static class Unity3D
    {
        private static MainThreadDispatcher _dispatcher;

        /// <summary>
        /// Creates the dispatcher object; call on the main thread before queuing work.
        /// </summary>
        public static void Init()
        {
            if (_dispatcher == null)
            {
                var go = new GameObject("AlsanorThreadSafeDispatcher");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _dispatcher = go.AddComponent<MainThreadDispatcher>();
            }
        }

        internal static void Enqueue(Action action)
        {
            MainThreadDispatcher.Enqueue(action);
        }
    }

    internal class MainThreadDispatcher : MonoBehaviour
    {
        private static readonly Queue<Action> _queue = new Queue<Action>();

        internal static void Enqueue(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        return;
                    }
                    action = _queue.Dequeue();
                }
                action();
            }
        }
    }
}

namespace Alsanor.ThreadSafe.Async
{
    /// <summary>
    /// A piece of work to run on the main thread.
    /// </summary>
    public class Async<T>
    {
        private readonly Func<T> _work;

        public Async(Func<T> work)
        {
            _work = work;
        }

        public void StartOnMainThread()
        {
            Unity3D.Enqueue(() => _work());
        }
    }
}
