/*
 * Steps whose continuation is a plain value. Variant 1 calls a parameterless function. Variant 2
 * maps the context's current value, cast to TIn, to a TOut. A value that is not a TIn is logged
 * and replaced by default(TIn).
 */
using System;
using System.Collections;
using Alsanor.Utils;

namespace Alsanor.Coroutines {
  public class YieldWithToeOperation1<TOut> : AYieldOperation<TOut> {
    private readonly Func<TOut> _continuation;

    public YieldWithToeOperation1(IEnumerator head, Func<TOut> continuation) : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() { return _continuation(); }
  }

  public class YieldWithToeOperation2<TIn, TOut> : AYieldOperation<TOut> {
    private readonly Func<TIn, TOut> _continuation;

    public YieldWithToeOperation2(IEnumerator head, Func<TIn, TOut> continuation) : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() {
      TIn value;
      if (Context.Value is TIn) {
        value = (TIn) Context.Value;
      } else {
        Log.DebugFormatted("Continuation Mismatch: {0} is not a {1}. " +
                               "You probably have an empty enumerator in your chain.",
                               Context.Value, typeof (TIn));
        value = default(TIn);
      }
      // For example, TIn int with value 3 and a function x => x * 2 returns 6, which is boxed as
      // the continuation object.
      return _continuation(value);
    }
  }
}
