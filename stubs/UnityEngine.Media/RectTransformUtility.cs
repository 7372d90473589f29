// Stand-in for UnityEngine.RectTransformUtility (Unity engine): screen/world/rect conversions through the Camera stand-in; a null camera means a screen-space overlay (screen pixels are world units).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Where the screen point meets the rect's plane, in the world; false if the view runs along the plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var normal = rect.rotation * Vector3.back;
            var along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f)
            {
                worldPoint = Vector3.zero;
                return false;
            }
            var distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                localPoint = Vector2.zero;
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
