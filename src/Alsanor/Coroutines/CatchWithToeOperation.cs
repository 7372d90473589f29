/*
 * A catch step for exceptions of type ExceptionT only. The handler maps the exception straight to
 * a TOut value. It runs at most once, and any other case is rethrown.
 */
using System;
using System.Collections;

namespace Alsanor.Coroutines {
  public class CatchWithToeOperation<ExceptionT, TOut> : AYieldOperation<TOut>
  where ExceptionT : Exception {
    private Func<ExceptionT, TOut> _handler;

    public CatchWithToeOperation(IEnumerator head, Func<ExceptionT, TOut> handler) : base(head) {
      _handler = handler;
    }

    public override bool HandlesException(Exception e) { return e is ExceptionT; }

    public override object HandleException(Exception e) {
      var f = _handler;
      var ex = e as ExceptionT;
      if (f != null && ex != null) {
        _handler = null;
        // The value comes back as object, so a value-type TOut is boxed here.
        return f(ex);
      } else {
        throw e;
      }
    }
    
    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
