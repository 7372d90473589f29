/*
 * Steps whose continuation is an enumerator built by a callback when GetContinuation runs. Variant
 * 0 takes no input, 1 returns a typed enumerator, 2 maps the context's current value cast to TIn
 * to a typed enumerator, and 3 maps it to an untyped one. When the value is not a TIn, variants 2
 * and 3 log a debug message and pass default(TIn).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Coroutines {
  public class YieldWithTailOperation0 : AYieldOperation<object> {
    private readonly Func<IEnumerator> _continuation;

    public YieldWithTailOperation0(IEnumerator head, Func<IEnumerator> continuation) : base(head) {
      _continuation = continuation;
    }

    /// <summary>
    /// The callback runs on each GetContinuation call, producing a new enumerator each time.
    /// </summary>
    public override object GetContinuation() { return _continuation(); }
  }

  public class YieldWithTailOperation1<TOut> : AYieldOperation<TOut> {
    private readonly Func<IEnumerator<TOut>> _continuation;

    public YieldWithTailOperation1(IEnumerator head, Func<IEnumerator<TOut>> continuation)
    : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() { return _continuation(); }
  }

  public class YieldWithTailOperation2<TIn, TOut> : AYieldOperation<TOut> {
    private readonly Func<TIn, IEnumerator<TOut>> _continuation;

    public YieldWithTailOperation2(IEnumerator head, Func<TIn, IEnumerator<TOut>> continuation)
    : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() {
      TIn value;
      // A boxed int 5 with TIn int passes 5. A string "5" fails the test, logs, and passes 0.
      if (Context.Value is TIn) {
        value = (TIn)Context.Value;
      } else {
        Log.DebugFormatted("Continuation Mismatch: {0} is not a {1}. " +
                               "You probably have an empty enumerator in your chain.",
                               Context.Value, typeof(TIn));
        value = default(TIn);
      }
      return _continuation(value);
    }
  }

  public class YieldWithTailOperation3<TIn> : AYieldOperation<object> {
    private readonly Func<TIn, IEnumerator> _continuation;

    public YieldWithTailOperation3(IEnumerator head, Func<TIn, IEnumerator> continuation)
    : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() {
      TIn value;
      // Same rule as variant 2. A null value never matches, so a reference-type TIn receives null
      // after a logged mismatch.
      if (Context.Value is TIn) {
        value = (TIn)Context.Value;
      } else {
        Log.DebugFormatted("Continuation Mismatch: {0} is not a {1}. " +
                               "You probably have an empty enumerator in your chain.",
                               Context.Value, typeof(TIn));
        value = default(TIn);
      }
      return _continuation(value);
    }
  }
}
