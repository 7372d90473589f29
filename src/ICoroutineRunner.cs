/*
 * Declares an injectable runner that starts a Unity coroutine from an IEnumerator. It stops one
 * routine through the returned Coroutine, or stops all of them at once.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio
{
    public interface ICoroutineRunner : IInjectable
    {
        Coroutine StartRoutine(IEnumerator coroutine);
        void StopRoutine(Coroutine coroutine);
        void StopAllRoutines();
    }
}
