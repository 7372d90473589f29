using UnityEngine;

/// <summary>
/// A pure Unity OnDestroy callback that simply calls a C# closure.
/// </summary>
public class ObjectDestroyedReporter : MonoBehaviour
{
    public delegate void OnDestroyHandler();

    /// <summary>
    /// Only one handler is kept; assigning again replaces the earlier one.
    /// </summary>
    public OnDestroyHandler handler;

    /// <summary>
    /// Called by Unity when the GameObject or this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (handler != null)
        {
            handler();
        }
    }
}
