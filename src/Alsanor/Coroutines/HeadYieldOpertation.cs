/*
 * Returns the stored head enumerator as its continuation. The parameterless base constructor is
 * used, so no context is set or joined here.
 */
using System.Collections;
using JetBrains.Annotations;
using Alsanor.Utils;

namespace Alsanor.Coroutines {
  public class HeadYieldOpertation : AYieldOperation<object> {
    private readonly IEnumerator _continuation;

    public HeadYieldOpertation(EnumerationContext context, [NotNull] IEnumerator head) {
      _continuation = head;
    }

    public override object GetContinuation() { return _continuation; }
  }
}
