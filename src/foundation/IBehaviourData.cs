/*
 * A data object linked to one MonoBehaviour of type T, which can be read and reassigned through
 * the Behaviour property.
 */
using UnityEngine;

namespace fenlevio.foundation
{
    public interface IBehaviourData<T> where T : MonoBehaviour
    {
        T Behaviour { get; set; }
    }
}
