/*
 * Returns call info for objects that are a CallInfoProvider, and null for any other object or for
 * null.
 */
using JetBrains.Annotations;

namespace Alsanor.Coroutines {
  public static class CallInfoExtension {
    [CanBeNull] public static string GetCallInfo([CanBeNull] this object obj) {
      return (obj as CallInfoProvider)?.GetCallInfo();
    }
  }
}
