// Stand-in for UnityEngine.Rigidbody2D and its enums (Unity engine): an Aether.Physics2D body kept in sync with the transform.
using System;
using nkast.Aether.Physics2D.Dynamics;
using AV = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    /// <summary>
    /// Wraps an Aether body that EnsureBody creates on first use at the transform's pose.
    /// SyncBeforeStep and SyncAfterStep run around each step. Before the step, the body takes over
    /// a transform that code moved, which is noticed by comparing it with the last pose written or
    /// read. It then applies any queued MovePosition or MoveRotation and adds gravity as a force
    /// scaled by gravityScale and mass, because the body ignores Aether's own gravity. After the
    /// step, frozen axes are snapped back and the pose is written to the transform.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }

    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }

    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] internal Body body;
        [NonSerialized] bool _destroyed;
        [NonSerialized] bool _active;

        RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
        bool _simulated = true;
        float _mass = 1f;
        bool _useAutoMass;
        float _gravityScale = 1f;
        float _drag;
        float _angularDrag = 0.05f;
        RigidbodyConstraints2D _constraints;
        CollisionDetectionMode2D _collisionDetectionMode;
        RigidbodySleepMode2D _sleepMode = RigidbodySleepMode2D.StartAwake;
        Vector2 _velocity;
        float _angularVelocity;
        [NonSerialized] bool _hasMoveTarget;
        [NonSerialized] Vector2 _moveTarget;
        [NonSerialized] bool _hasMoveRotation;
        [NonSerialized] float _moveRotation;

        // The pose last written to (or read from) the transform, to notice when code moves the transform.
        [NonSerialized] Vector3 _lastPosition;
        [NonSerialized] Quaternion _lastRotation;
        [NonSerialized] Vector2 _frozenPosition;

        /// <summary>
        /// Stored but never read here, so unlike Unity's Rigidbody2D, bodies are never interpolated
        /// or extrapolated between steps whatever this is set to.
        /// </summary>
        public RigidbodyInterpolation2D interpolation { get; set; }
        PhysicsMaterial2D _sharedMaterial;

        /// <summary>The material of attached colliders that have none of their own.</summary>
        public PhysicsMaterial2D sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                if (body == null) return;
                foreach (var c in PhysicsWorld2D.colliders)
                    if (c.HostBody == body) c.ApplyMaterial();
            }
        }

        internal override void EngineAwake()
        {
            EnsureBody();
        }

        internal override void EngineOnEnable()
        {
            _active = true;
            EnsureBody();
            UpdateEnabled();
        }

        internal override void EngineOnDisable()
        {
            _active = false;
            UpdateEnabled();
        }

        internal override void EngineOnDestroy()
        {
            _destroyed = true;
            PhysicsWorld2D.rigidbodies.Remove(this);
            if (body != null)
            {
                var old = body;
                body = null;
                var attached = ListAttachedColliders(old);
                if (PhysicsWorld2D.world != null && old.World != null) PhysicsWorld2D.world.Remove(old);
                // The colliders that rode on this body now go to a parent rigidbody or a static body of their own.
                foreach (var c in attached) if (PhysicsWorld2D.IsAlive(c) && c.IsLive) c.Rebuild();
                // Aether removed the joints on the old body with it; they are rebuilt (to the ground) on the next step.
                foreach (var j in PhysicsWorld2D.joints)
                    if (j.joint != null && (j.joint.BodyA == old || j.joint.BodyB == old)) { j.joint = null; j.MarkDirty(); }
            }
        }

        static System.Collections.Generic.List<Collider2D> ListAttachedColliders(Body b)
        {
            var list = new System.Collections.Generic.List<Collider2D>();
            foreach (var c in PhysicsWorld2D.colliders)
                if (c.HostBody == b) list.Add(c);
            return list;
        }

        internal bool IsDestroyedForPhysics { get { return _destroyed; } }

        /// <summary>The body, having first taken over a transform that code moved: colliders and joints built on it now
        /// (whose local anchors come from its pose) sit where the transforms say, even before the next step or while not simulated.</summary>
        internal Body EnsureBodyAtTransform()
        {
            if (EnsureBody() != null) TakeTransformIfMoved();
            return body;
        }

        /// <summary>Creates the Aether body at the transform's pose (on first use) and takes over colliders below.</summary>
        internal Body EnsureBody()
        {
            if (body != null || _destroyed) return body;
            PhysicsWorld2D.Ensure();
            var t = transform;
            var p = t.position;
            body = PhysicsWorld2D.world.CreateBody(new AV(p.x, p.y), t.eulerAngles.z * Mathf.Deg2Rad, ToAether(_bodyType));
            body.Tag = this;
            body.IgnoreGravity = true;
            body.LinearDamping = _drag;
            body.AngularDamping = _angularDrag;
            body.FixedRotation = (_constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            body.IsBullet = _collisionDetectionMode == CollisionDetectionMode2D.Continuous;
            body.LinearVelocity = PhysicsWorld2D.ToAether(_velocity);
            body.AngularVelocity = _angularVelocity * Mathf.Deg2Rad;
            if (_sleepMode == RigidbodySleepMode2D.NeverSleep) body.SleepingAllowed = false;
            if (_sleepMode == RigidbodySleepMode2D.StartAsleep) body.Awake = false;
            _lastPosition = p;
            _lastRotation = t.rotation;
            _frozenPosition = new Vector2(p.x, p.y);
            _active = gameObject.activeInHierarchy;
            PhysicsWorld2D.rigidbodies.Add(this);
            UpdateEnabled();
            // Colliders already on this object or its children now belong to this body.
            foreach (var c in GetComponentsInChildren<Collider2D>(true))
                if (PhysicsWorld2D.IsAlive(c)) c.Rebuild();
            // Joints that waited for this body can be built now.
            foreach (var j in PhysicsWorld2D.joints) if (j.joint == null) j.MarkDirty();
            return body;
        }

        void UpdateEnabled()
        {
            if (body == null) return;
            bool on = _simulated && _active && !_destroyed;
            if (body.Enabled == on) return;
            body.Enabled = on;
            if (on) TakeTransformIfMoved();
        }

        static BodyType ToAether(RigidbodyType2D t)
        {
            switch (t)
            {
                case RigidbodyType2D.Kinematic: return BodyType.Kinematic;
                case RigidbodyType2D.Static: return BodyType.Static;
                default: return BodyType.Dynamic;
            }
        }

        /// <summary>After fixtures change: recompute the mass data, keeping the set mass unless useAutoMass.</summary>
        internal void ApplyMass()
        {
            if (body == null || body.BodyType != BodyType.Dynamic) return;
            body.ResetMassData();
            if (_useAutoMass) return;
            float m0 = body.Mass;
            float i0 = body.Inertia;
            body.Mass = _mass;
            if (m0 > 0f && !body.FixedRotation) body.Inertia = i0 * (_mass / m0);
        }

        public RigidbodyType2D bodyType
        {
            get { return _bodyType; }
            set
            {
                if (_bodyType == value) return;
                _bodyType = value;
                if (EnsureBody() != null)
                {
                    body.BodyType = ToAether(value);
                    ApplyMass();
                }
            }
        }

        public bool isKinematic
        {
            get { return _bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool simulated
        {
            get { return _simulated; }
            set
            {
                _simulated = value;
                EnsureBody();
                UpdateEnabled();
            }
        }

        public Vector2 velocity
        {
            get { return body != null ? PhysicsWorld2D.ToUnity(body.LinearVelocity) : _velocity; }
            set
            {
                _velocity = value;
                if (EnsureBody() != null && body.BodyType != BodyType.Static)
                {
                    body.LinearVelocity = PhysicsWorld2D.ToAether(value);
                    if (value.sqrMagnitude > 0f) body.Awake = true;
                }
            }
        }

        /// <summary>Degrees per second, as in Unity.</summary>
        public float angularVelocity
        {
            get { return body != null ? body.AngularVelocity * Mathf.Rad2Deg : _angularVelocity; }
            set
            {
                _angularVelocity = value;
                if (EnsureBody() != null && body.BodyType != BodyType.Static)
                {
                    body.AngularVelocity = value * Mathf.Deg2Rad;
                    if (value != 0f) body.Awake = true;
                }
            }
        }

        public float mass
        {
            get { return body != null && body.BodyType == BodyType.Dynamic && body.Mass > 0f ? body.Mass : _mass; }
            set
            {
                _mass = Mathf.Max(value, 0.0001f);
                if (EnsureBody() != null) ApplyMass();
            }
        }

        public bool useAutoMass
        {
            get { return _useAutoMass; }
            set { _useAutoMass = value; if (EnsureBody() != null) ApplyMass(); }
        }

        public float inertia
        {
            get { return body != null ? body.Inertia : 0f; }
            set { if (EnsureBody() != null && !body.FixedRotation) body.Inertia = value; }
        }

        public float gravityScale
        {
            get { return _gravityScale; }
            set { _gravityScale = value; }
        }

        public float drag
        {
            get { return _drag; }
            set { _drag = value; if (EnsureBody() != null) body.LinearDamping = value; }
        }

        public float angularDrag
        {
            get { return _angularDrag; }
            set { _angularDrag = value; if (EnsureBody() != null) body.AngularDamping = value; }
        }

        public RigidbodyConstraints2D constraints
        {
            get { return _constraints; }
            set
            {
                _constraints = value;
                if (EnsureBody() != null)
                {
                    body.FixedRotation = (value & RigidbodyConstraints2D.FreezeRotation) != 0;
                    _frozenPosition = PhysicsWorld2D.ToUnity(body.Position);
                    ApplyMass();
                }
            }
        }

        public bool freezeRotation
        {
            get { return (_constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                constraints = value ? _constraints | RigidbodyConstraints2D.FreezeRotation
                                    : _constraints & ~RigidbodyConstraints2D.FreezeRotation;
            }
        }

        public CollisionDetectionMode2D collisionDetectionMode
        {
            get { return _collisionDetectionMode; }
            set
            {
                _collisionDetectionMode = value;
                if (EnsureBody() != null) body.IsBullet = value == CollisionDetectionMode2D.Continuous;
            }
        }

        public RigidbodySleepMode2D sleepMode
        {
            get { return _sleepMode; }
            set
            {
                _sleepMode = value;
                if (EnsureBody() != null) body.SleepingAllowed = value != RigidbodySleepMode2D.NeverSleep;
            }
        }

        public Vector2 position
        {
            get { return body != null ? PhysicsWorld2D.ToUnity(body.Position) : (Vector2)transform.position; }
            set
            {
                if (EnsureBody() == null) return;
                body.SetTransform(PhysicsWorld2D.ToAether(value), body.Rotation);
                _frozenPosition = value;
                // The transform moves at once here, whereas Unity's Rigidbody2D.position setter
                // leaves the transform to be updated by the next simulation step.
                WritePoseToTransform();
            }
        }

        /// <summary>Degrees, as in Unity.</summary>
        public float rotation
        {
            get { return body != null ? body.Rotation * Mathf.Rad2Deg : transform.eulerAngles.z; }
            set
            {
                if (EnsureBody() == null) return;
                body.SetTransform(body.Position, value * Mathf.Deg2Rad);
                WritePoseToTransform();
            }
        }

        public Vector2 centerOfMass
        {
            get { return body != null ? PhysicsWorld2D.ToUnity(body.LocalCenter) : Vector2.zero; }
        }

        public Vector2 worldCenterOfMass
        {
            get { return body != null ? PhysicsWorld2D.ToUnity(body.WorldCenter) : (Vector2)transform.position; }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (EnsureBody() == null || body.BodyType != BodyType.Dynamic) return;
            if (mode == ForceMode2D.Impulse) body.ApplyLinearImpulse(PhysicsWorld2D.ToAether(force));
            else body.ApplyForce(PhysicsWorld2D.ToAether(force));
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForceAtPosition(force, position, ForceMode2D.Force);
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            if (EnsureBody() == null || body.BodyType != BodyType.Dynamic) return;
            if (mode == ForceMode2D.Impulse) body.ApplyLinearImpulse(PhysicsWorld2D.ToAether(force), PhysicsWorld2D.ToAether(position));
            else body.ApplyForce(PhysicsWorld2D.ToAether(force), PhysicsWorld2D.ToAether(position));
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (EnsureBody() == null || body.BodyType != BodyType.Dynamic) return;
            if (mode == ForceMode2D.Impulse) body.ApplyAngularImpulse(torque);
            else body.ApplyTorque(torque);
        }

        public void MovePosition(Vector2 position)
        {
            EnsureBody();
            _hasMoveTarget = true;
            _moveTarget = position;
        }

        public void MoveRotation(float angle)
        {
            EnsureBody();
            _hasMoveRotation = true;
            _moveRotation = angle;
        }

        public void Sleep()
        {
            if (EnsureBody() != null) body.Awake = false;
        }

        public void WakeUp()
        {
            if (EnsureBody() != null) body.Awake = true;
        }

        public bool IsSleeping() { return body != null && !body.Awake; }

        public bool IsAwake() { return body != null && body.Awake; }

        public Vector2 GetPoint(Vector2 point)
        {
            return body != null ? PhysicsWorld2D.ToUnity(body.GetLocalPoint(PhysicsWorld2D.ToAether(point))) : point;
        }

        public Vector2 GetRelativePoint(Vector2 relativePoint)
        {
            return body != null ? PhysicsWorld2D.ToUnity(body.GetWorldPoint(PhysicsWorld2D.ToAether(relativePoint))) : relativePoint;
        }

        public Vector2 GetPointVelocity(Vector2 point)
        {
            return body != null ? PhysicsWorld2D.ToUnity(body.GetLinearVelocityFromWorldPoint(PhysicsWorld2D.ToAether(point))) : Vector2.zero;
        }

        void WritePoseToTransform()
        {
            var t = transform;
            var p = t.position;
            var np = new Vector3(body.Position.X, body.Position.Y, p.z);
            var e = t.eulerAngles;
            float z = body.Rotation * Mathf.Rad2Deg;
            if (np != p) t.position = np;
            if (Mathf.Abs(Mathf.DeltaAngle(e.z, z)) > 1e-4f) t.rotation = Quaternion.Euler(e.x, e.y, z);
            _lastPosition = t.position;
            _lastRotation = t.rotation;
        }

        /// <summary>Before the step: take over transforms moved by code, apply gravity and MovePosition.</summary>
        internal void SyncBeforeStep(float dt)
        {
            if (body == null || !body.Enabled) return;
            TakeTransformIfMoved();
            if (_hasMoveTarget)
            {
                _hasMoveTarget = false;
                if (body.BodyType == BodyType.Kinematic)
                {
                    body.LinearVelocity = PhysicsWorld2D.ToAether((_moveTarget - PhysicsWorld2D.ToUnity(body.Position)) / dt);
                    _restoreVelocityAfterMove = true;
                }
                else
                {
                    body.SetTransform(PhysicsWorld2D.ToAether(_moveTarget), body.Rotation);
                }
                body.Awake = true;
            }
            if (_hasMoveRotation)
            {
                _hasMoveRotation = false;
                body.SetTransform(body.Position, _moveRotation * Mathf.Deg2Rad);
                body.Awake = true;
            }
            if (body.BodyType == BodyType.Dynamic && body.Awake && _gravityScale != 0f)
            {
                var g = Physics2D.gravity * (_gravityScale * body.Mass);
                body.ApplyForce(PhysicsWorld2D.ToAether(g));
            }
        }

        [NonSerialized] bool _restoreVelocityAfterMove;

        /// <summary>Moves the body to the transform when code moved the transform since the last sync.</summary>
        void TakeTransformIfMoved()
        {
            var t = transform;
            var p = t.position;
            var r = t.rotation;
            if (p == _lastPosition && r == _lastRotation) return;
            body.SetTransform(new AV(p.x, p.y), t.eulerAngles.z * Mathf.Deg2Rad);
            _frozenPosition = new Vector2(p.x, p.y);
            _lastPosition = p;
            _lastRotation = r;
        }

        /// <summary>After the step: write the body's pose back to the transform.</summary>
        internal void SyncAfterStep(float dt)
        {
            if (body == null || !body.Enabled) return;
            if (_restoreVelocityAfterMove)
            {
                _restoreVelocityAfterMove = false;
                body.LinearVelocity = AV.Zero;
            }
            // Frozen axes are not solver constraints here, unlike Unity's. After the step, the
            // body is snapped back to the position saved when constraints were set or the
            // transform was taken over, and that velocity component is zeroed. Contacts during the
            // step can therefore still push it along a frozen axis.
            if ((_constraints & RigidbodyConstraints2D.FreezePosition) != 0 && body.BodyType == BodyType.Dynamic)
            {
                var pos = body.Position;
                var vel = body.LinearVelocity;
                if ((_constraints & RigidbodyConstraints2D.FreezePositionX) != 0) { pos.X = _frozenPosition.x; vel.X = 0f; }
                if ((_constraints & RigidbodyConstraints2D.FreezePositionY) != 0) { pos.Y = _frozenPosition.y; vel.Y = 0f; }
                body.SetTransform(pos, body.Rotation);
                body.LinearVelocity = vel;
            }
            if (body.BodyType == BodyType.Static) return;
            WritePoseToTransform();
        }
    }
}
