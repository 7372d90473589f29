// Stand-in for UnityEngine.Camera (Unity engine): draws nothing; real screen/viewport/world conversion from Screen size, rect and the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> _enabled = new List<Camera>();

        static Camera()
        {
            PlayerLoop.resetHooks += () => _enabled.Clear();
        }

        // A new camera is orthographic, as in a 2D project (no scene data sets it here).
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in _enabled)
                {
                    if (camera && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras => _enabled.ToArray();

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (!_enabled.Contains(this))
            {
                _enabled.Add(this);
            }
        }

        internal override void EngineOnDisable()
        {
            _enabled.Remove(this);
            base.EngineOnDisable();
        }

        internal override void EngineOnDestroy()
        {
            _enabled.Remove(this);
            base.EngineOnDestroy();
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Math.Max(1, (int)(Screen.width * rect.width));
        public int pixelHeight => targetTexture != null ? targetTexture.height : Math.Max(1, (int)(Screen.height * rect.height));
        public float aspect => (float)pixelWidth / pixelHeight;

        float PixelX => targetTexture != null ? 0 : rect.x * Screen.width;
        float PixelY => targetTexture != null ? 0 : rect.y * Screen.height;

        /// <summary>Nothing is drawn.</summary>
        public void Render()
        {
        }

        /// <summary>
        /// Unity also gives this camera the other camera's layer and every other camera setting;
        /// this stub copies only the fields below, plus position and rotation.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            fieldOfView = other.fieldOfView;
            depth = other.depth;
            rect = other.rect;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        // Half the view's height at a distance z in front of the camera.
        float HalfHeightAt(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (2f * halfHeight * aspect) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var halfHeight = HalfHeightAt(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - PixelX) / pixelWidth, (position.y - PixelY) / pixelHeight, position.z);
        }

        /// <summary>The ray from the camera through a screen point: along the view for an orthographic camera, from the eye for a perspective one.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Unity starts both rays on the near clip plane; this stub has no near plane, so the
            // orthographic ray starts on the camera's own plane (z 0) and the perspective one at
            // the camera position.
            var near = ScreenToWorldPoint(new Vector3(position.x, position.y, orthographic ? 0f : 1f));
            return orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(PixelX + position.x * pixelWidth, PixelY + position.y * pixelHeight, position.z);
        }
    }
}
