// Stand-in for UnityEngine.RectTransformUtility (Unity UI module): screen/world/rect-local point conversions through a camera.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>A world point on the screen through the camera; without a camera (overlay canvas) world and screen coincide.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            var screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }

        /// <summary>
        /// Casts the screen point through the camera onto the rect's plane and gives the hit in the
        /// rect's local space; false when the ray runs parallel to the plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;

            Vector3 origin;
            Vector3 direction;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = Vector3.forward;
            }
            else
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
                var far = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
                direction = far - origin;
            }

            var normal = rect.rotation * Vector3.back;
            float denominator = Vector3.Dot(direction, normal);
            if (Mathf.Abs(denominator) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / denominator;
            var world = origin + direction * distance;
            var local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
