/*
 * Adds no behaviour; PigeonShipPath references instances as its start, pick-up and end positions.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class PigeonShipGizmo : MonoBehaviour
    {
    }
}
