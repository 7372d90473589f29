/*
 * Editor-only gizmo marking a level node spot with a yellow wire sphere of radius 0.6.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class SurvivalNodePositionGizmo : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, 0.6f);
        }
    }
}
