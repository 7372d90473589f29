/*
 * Steps whose continuation is a side effect. One calls a plain action. The other passes the
 * context's current value, cast to TIn, to its action. Both return null as the continuation. If
 * the value is not a TIn, a debug message is logged and default(TIn) is passed.
 */
using System;
using System.Collections;
using Alsanor.Utils;

namespace Alsanor.Coroutines {
  public class YieldWithPostActionOperation1 : AYieldOperation<object> {
    private readonly Action _continuation;

    public YieldWithPostActionOperation1(IEnumerator head, Action continuation) : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() {
      _continuation();
      return null;
    }
  }

  public class YieldWithPostActionOperation2<TIn> : AYieldOperation<object> {
    private readonly Action<TIn> _continuation;

    public YieldWithPostActionOperation2(IEnumerator head, Action<TIn> continuation) : base(head) {
      _continuation = continuation;
    }

    public override object GetContinuation() {
      TIn value;
      // The is test is false for null even when TIn is a reference type, so a null value also logs
      // the mismatch.
      if (Context.Value is TIn) {
        value = (TIn) Context.Value;
      } else {
        Log.DebugFormatted("Continuation Mismatch: {0} is not a {1}. " +
                               "You probably have an empty enumerator in your chain.",
                               Context.Value, typeof (TIn));
        value = default(TIn);
      }
      _continuation(value);
      return null;
    }
  }
}
