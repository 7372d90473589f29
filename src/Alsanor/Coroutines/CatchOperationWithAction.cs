/*
 * A catch step that claims every exception. The first exception runs the action and continues with
 * Nothing.AtAll. Later exceptions are rethrown.
 */
using System;
using System.Collections;

namespace Alsanor.Coroutines {
  public class CatchOperationWithAction : AYieldOperation<object> {
    private Action<Exception> _catchBlock;

    public CatchOperationWithAction(IEnumerator head, Action<Exception> catchBlock) : base(head) {
      _catchBlock = catchBlock;
    }

    public override bool HandlesException(Exception e) { return true; }

    public override object HandleException(Exception e) {
      if (_catchBlock != null) {
        _catchBlock(e);
        // Clearing the action makes the handler one-shot, so a second exception reaches the throw
        // branch.
        _catchBlock = null;
        return Nothing.AtAll;
      } else {
        throw e;
      }
    }
    
    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
