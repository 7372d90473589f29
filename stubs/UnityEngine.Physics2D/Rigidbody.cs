// Stand-in for UnityEngine.Rigidbody and UnityEngine.Physics (Unity engine, 3D): a free body moved by its velocity and gravity each fixed step; no 3D collisions.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();

        public Vector3 velocity { get; set; }
        /// <summary>Radians per second, as in Unity.</summary>
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Stored only: nothing here reads mass, whereas Unity uses it for forces and collisions.
        /// </summary>
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        internal override void EngineAwake()
        {
            PhysicsWorld2D.Ensure();
            if (!all.Contains(this)) all.Add(this);
        }

        internal override void EngineOnDestroy()
        {
            all.Remove(this);
        }

        internal static void StepAll(float dt)
        {
            for (int i = all.Count - 1; i >= 0; i--)
            {
                var rb = all[i];
                if (rb == null) { all.RemoveAt(i); continue; }
                if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                var v = rb.velocity;
                if (rb.useGravity) v += Physics.gravity * dt;
                v *= 1f / (1f + dt * rb.drag);
                rb.velocity = v;
                var w = rb.angularVelocity * (1f / (1f + dt * rb.angularDrag));
                rb.angularVelocity = w;
                var t = rb.transform;
                t.position += v * dt;
                if (w.sqrMagnitude > 0f)
                    t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
            }
        }
    }
}
