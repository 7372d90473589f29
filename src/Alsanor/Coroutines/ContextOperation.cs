/*
 * Works like the base constructor, but hands the context to contextAction, for example to
 * configure it, before this step joins it.
 */
using System;
using System.Collections;

namespace Alsanor.Coroutines {
  public class ContextOperation<TOut> : AYieldOperation<TOut> {
    public ContextOperation(IEnumerator head, Action<EnumerationContext> contextAction) {
      var yield = head as IYieldOperation;
      _context = yield != null ? yield.Context : EnumerationContext.WithHead(head);
      // This runs before Add, so anything the action changes on the context is already in place
      // when this step is added.
      contextAction(_context);
      _context.Add(this);
    }

    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
