/*
 * Joins a head's context only to expose its current value typed as TOut. Its continuation is the
 * empty Nothing.AtAll.
 */
using System.Collections;

namespace Alsanor.Coroutines {
  public class CastOperation<TOut> : AYieldOperation<TOut> {
    public CastOperation(IEnumerator head) : base(head) { }
    public override object GetContinuation() { return Nothing.AtAll; }
  }
}
