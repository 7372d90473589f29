/*
 * Await returns a Coroutine to yield on, and GetResult returns the loaded T. The out modifier
 * makes T covariant.
 */
using UnityEngine;

namespace fenlevio.application
{
    public interface IAssetLoadOperation<out T>
    {
        Coroutine Await();
        T GetResult();
    }
}
