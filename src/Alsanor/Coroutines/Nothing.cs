/*
 * A single shared empty enumerator that many steps return as a continuation with nothing further
 * to run.
 */
namespace Alsanor.Coroutines {
  public sealed class Nothing : EmptyEnumerator {
    private Nothing() {}

    public static Nothing AtAll {
      get { return atAll; }
    }

    private static readonly Nothing atAll = new Nothing();
  }
}
