/*
 * An empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace fenlevio.worldhub
{
    public class WorldHubTab : MonoBehaviour
    {
        
    }
}
