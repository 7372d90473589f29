/*
 * Runs a cleanup action from the Finally hook at most once. The action is cleared after it
 * returns.
 */
using System;
using System.Collections;

namespace Alsanor.Coroutines {
  public class FinallyOperation<TOut> : AYieldOperation<TOut> {
    private Action _finallyBlock;

    public FinallyOperation(IEnumerator head, Action finallyBlock) : base(head) {
      _finallyBlock = finallyBlock;
    }

    public override void Finally() {
      if (_finallyBlock != null) {
        _finallyBlock();
        _finallyBlock = null;
      }
    }

    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
