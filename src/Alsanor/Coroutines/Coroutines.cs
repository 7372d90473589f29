using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Coroutines {
  /// <summary>
  /// Builds chains out of the step classes: each method adds one step to the head's context.
  /// </summary>
  public static class Coroutines {
    /// <summary>
    /// A chain head that yields the value once.
    /// </summary>
    public static IEnumerator<T> Yield<T>(T value) {
      yield return value;
    }

    /// <summary>
    /// Runs the routine on a process-wide host object that survives scene loads, so the chain does
    /// not depend on any scene object.
    /// </summary>
    public static Coroutine Start(IEnumerator routine) {
      if (!_host) {
        var go = new GameObject("CoroutinesHost");
        UnityEngine.Object.DontDestroyOnLoad(go);
        _host = go.AddComponent<CoroutinesHost>();
      }
      return _host.StartCoroutine(routine);
    }

    private static CoroutinesHost _host;

    private class CoroutinesHost : MonoBehaviour { }

    public static IEnumerator<object> Catch(this IEnumerator head, Action<Exception> catchBlock) {
      return new CatchOperationWithAction(head, catchBlock);
    }

    public static IEnumerator<T> Catch<TException, T>(this IEnumerator<T> head, Func<TException, T> handler)
    where TException : Exception {
      return new CatchWithToeOperation<TException, T>(head, handler);
    }

    public static IEnumerator<T> Catch<TException, T>(this IEnumerator<T> head,
                                                      Func<TException, IEnumerator<T>> handler)
    where TException : Exception {
      return new CatchWithTailOperation<TException, T>(head, handler);
    }

    public static IEnumerator<TOut> ContinueWith<TIn, TOut>(this IEnumerator<TIn> head,
                                                           Func<TIn, IEnumerator<TOut>> continuation) {
      return new YieldWithTailOperation2<TIn, TOut>(head, continuation);
    }

    public static IEnumerator<TOut> ContinueWith<TIn, TOut>(this IEnumerator<TIn> head, Func<TIn, TOut> continuation) {
      return new YieldWithToeOperation2<TIn, TOut>(head, continuation);
    }

    public static IEnumerator<object> ContinueWith<TIn>(this IEnumerator<TIn> head, Action<TIn> continuation) {
      return new YieldWithPostActionOperation2<TIn>(head, continuation);
    }
  }
}
