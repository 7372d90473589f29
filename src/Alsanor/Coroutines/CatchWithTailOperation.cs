/*
 * A catch step for exceptions of type ExceptionT only. The flow goes on with the enumerator the
 * handler returns. The handler runs at most once; other exception types, or a repeat after it has
 * run, are rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines {
  public class CatchWithTailOperation<ExceptionT, TOut> : AYieldOperation<TOut>
  where ExceptionT : Exception {
    private Func<ExceptionT, IEnumerator<TOut>> _handler;

    public CatchWithTailOperation(IEnumerator head, Func<ExceptionT, IEnumerator<TOut>> handler)
    : base(head) {
      _handler = handler;
    }

    public override bool HandlesException(Exception e) { return e is ExceptionT; }

    public override object HandleException(Exception e) {
      var f = _handler;
      var ex = e as ExceptionT;
      if (f != null && ex != null) {
        // The handler is cleared before it is invoked, so it is spent even if it throws.
        _handler = null;
        return f(ex);
      } else {
        throw e;
      }
    }

    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
