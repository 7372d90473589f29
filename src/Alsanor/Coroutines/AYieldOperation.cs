/*
 * Base for chainable coroutine steps. Each step joins one shared EnumerationContext: the context
 * of a head that is already an operation, or a new context wrapping a plain enumerator head.
 * Enumeration and the current value are delegated to that context. Subclasses supply the
 * continuation and may override the exception and finally hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines {
  public abstract class AYieldOperation<TOut> : IYieldOperation, IEnumerator<TOut> {
    protected EnumerationContext _context;

    protected AYieldOperation() { }

    protected AYieldOperation(IEnumerator head) {
      var yield = head as IYieldOperation;
      _context = yield != null ? yield.Context : EnumerationContext.WithHead(head);
      _context.Add(this);
    }

    public EnumerationContext Context {
      get { return _context; }
    }

    public object Current {
      get { return _context.Value; }
    }

    TOut IEnumerator<TOut>.Current {
      // Gives default(TOut) when the shared value is not a TOut, for example when it is null or
      // another type.
      get { return _context.Value is TOut ? (TOut) _context.Value : default(TOut); }
    }

    public bool MoveNext() { return _context.MoveNext(); }

    public virtual bool HandlesException(Exception e) { return false; }

    /// <summary>
    /// By default no exception is handled and the one passed in is rethrown.
    /// </summary>
    public virtual object HandleException(Exception e) { throw e; }

    public virtual void Finally() { }

    public abstract object GetContinuation();

    public void Reset() { throw new NotSupportedException(); }
    public void Dispose() { }
  }
}
