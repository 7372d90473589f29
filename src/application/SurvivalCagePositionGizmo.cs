/*
 * Editor-only gizmo that marks a cage spot with two grey wire spheres: one of radius 0.3 at the
 * object, and one of radius 1.8 two units below it.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class SurvivalCagePositionGizmo : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.grey;
            Gizmos.DrawWireSphere(transform.position, 0.3f);
            Gizmos.DrawWireSphere(transform.position + Vector3.down * 2f, 1.8f);
        }
    }
}
