using System.Collections;

namespace Alsanor.Coroutines {
  /// <summary>
  /// An enumerator that ends at once. Steps hand it back when they add no continuation, so the chain
  /// value stays as it was.
  /// </summary>
  public abstract class EmptyEnumerator : IEnumerator {
    public object Current {
      get { return null; }
    }

    public bool MoveNext() { return false; }

    public void Reset() { }
  }
}
