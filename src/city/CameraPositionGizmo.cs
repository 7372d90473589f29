/*
 * Adds no behaviour; PigeonShipPath references one as its cameraEndPosition.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class CameraPositionGizmo : MonoBehaviour
    {
    }
}
