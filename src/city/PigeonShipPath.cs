/*
 * Groups the gizmo references for one path: three PigeonShipGizmo positions and one
 * CameraPositionGizmo, with no behaviour of its own.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class PigeonShipPath : MonoBehaviour
    {
        //Path Gizmos
        public PigeonShipGizmo pigeonShipStartPosition;
        public PigeonShipGizmo pigeonShipPickUpPosition;
        public PigeonShipGizmo pigeonShipEndPosition;
        public CameraPositionGizmo cameraEndPosition;
    }
}
