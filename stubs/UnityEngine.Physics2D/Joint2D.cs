// Stand-in for UnityEngine.Joint2D and the 2D joints (Unity engine): each joint is an Aether.Physics2D joint rebuilt when its settings change.
using System;
using nkast.Aether.Physics2D.Dynamics;
using nkast.Aether.Physics2D.Dynamics.Joints;
using AJoint = nkast.Aether.Physics2D.Dynamics.Joints.Joint;
using AV = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct JointTranslationLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public struct JointSuspension2D
    {
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
        public float angle { get; set; }
    }

    public enum JointLimitState2D { Inactive = 0, LowerLimit = 1, UpperLimit = 2, EqualLimits = 3 }

    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class Joint2D : Behaviour
    {
        [NonSerialized] internal AJoint joint;
        [NonSerialized] bool _dirty = true;
        [NonSerialized] bool _registered;
        Rigidbody2D _connectedBody;
        bool _enableCollision;
        float _breakForce = float.PositiveInfinity;
        float _breakTorque = float.PositiveInfinity;
        [NonSerialized] Vector2 _reactionForce;
        [NonSerialized] float _reactionTorque;

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

        public Rigidbody2D connectedBody
        {
            get { return _connectedBody; }
            set { _connectedBody = value; OnConnectedBodyChanged(); MarkDirty(); }
        }

        public bool enableCollision
        {
            get { return _enableCollision; }
            set { _enableCollision = value; if (joint != null) joint.CollideConnected = value; }
        }

        public float breakForce
        {
            get { return _breakForce; }
            set { _breakForce = value; }
        }

        public float breakTorque
        {
            get { return _breakTorque; }
            set { _breakTorque = value; }
        }

        public Vector2 reactionForce { get { return _reactionForce; } }
        public float reactionTorque { get { return _reactionTorque; } }

        public Vector2 GetReactionForce(float timeStep)
        {
            return joint != null && timeStep > 0f ? PhysicsWorld2D.ToUnity(joint.GetReactionForce(1f / timeStep)) : Vector2.zero;
        }

        public float GetReactionTorque(float timeStep)
        {
            return joint != null && timeStep > 0f ? joint.GetReactionTorque(1f / timeStep) : 0f;
        }

        internal virtual void OnConnectedBodyChanged() { }

        internal override void EngineAwake()
        {
            Register();
        }

        internal override void EngineOnEnable()
        {
            Register();
            MarkDirty();
        }

        internal override void EngineOnDisable()
        {
            DestroyJoint();
        }

        internal override void EngineOnDestroy()
        {
            DestroyJoint();
            PhysicsWorld2D.joints.Remove(this);
            _registered = false;
        }

        void Register()
        {
            PhysicsWorld2D.Ensure();
            if (!_registered)
            {
                _registered = true;
                PhysicsWorld2D.joints.Add(this);
            }
        }

        internal void MarkDirty()
        {
            _dirty = true;
        }

        void DestroyJoint()
        {
            if (joint != null)
            {
                if (joint.World != null) joint.World.Remove(joint);
                joint = null;
            }
            _dirty = true;
        }

        internal Body OwnBody()
        {
            var rb = attachedRigidbody;
            return rb != null ? rb.EnsureBodyAtTransform() : null;
        }

        internal Body OtherBody()
        {
            if (_connectedBody == null) return PhysicsWorld2D.GroundBody;
            return _connectedBody.EnsureBodyAtTransform();
        }

        /// <summary>Local anchor on the connected body, from a point in the connected body's transform space.</summary>
        internal AV OtherLocal(Vector2 connectedAnchor)
        {
            if (_connectedBody == null) return PhysicsWorld2D.ToAether(connectedAnchor); // world point on the ground body
            var world = _connectedBody.transform.TransformPoint(connectedAnchor);
            return _connectedBody.body.GetLocalPoint(new AV(world.x, world.y));
        }

        internal AV OwnLocal(Vector2 anchor)
        {
            var rb = attachedRigidbody;
            var world = transform.TransformPoint(anchor);
            return rb.body.GetLocalPoint(new AV(world.x, world.y));
        }

        /// <summary>Builds the joint if needed, right away so that reading joint values works before the next step.</summary>
        internal void SyncBeforeStep()
        {
            if (!_dirty || !enabled || !gameObject.activeInHierarchy) return;
            Rebuild();
        }

        internal void Rebuild()
        {
            DestroyJoint();
            _dirty = false;
            if (!enabled || !gameObject.activeInHierarchy || PhysicsWorld2D.world == null) return;
            var a = OwnBody();
            var b = OtherBody();
            if (a == null || b == null || a == b) return;
            joint = CreateJoint(a, b);
            if (joint == null) return;
            joint.CollideConnected = _enableCollision;
            joint.Tag = this;
            PhysicsWorld2D.world.Add(joint);
            a.Awake = true;
            b.Awake = true;
        }

        internal AJoint EnsureJoint()
        {
            if (_dirty) Rebuild();
            return joint;
        }

        internal abstract AJoint CreateJoint(Body a, Body b);

        internal void CheckBreak(float dt)
        {
            if (joint == null) { _reactionForce = Vector2.zero; _reactionTorque = 0f; return; }
            _reactionForce = PhysicsWorld2D.ToUnity(joint.GetReactionForce(1f / dt));
            _reactionTorque = joint.GetReactionTorque(1f / dt);
            if (_reactionForce.magnitude > _breakForce || Mathf.Abs(_reactionTorque) > _breakTorque)
            {
                GameObject.SendEngineMessage(gameObject, "OnJointBreak2D", this);
                Object.Destroy(this);
                DestroyJoint();
            }
        }
    }

    public abstract class AnchoredJoint2D : Joint2D
    {
        Vector2 _anchor;
        Vector2 _connectedAnchor;
        bool _autoConfigureConnectedAnchor = true;

        public Vector2 anchor
        {
            get { return _anchor; }
            set { _anchor = value; AutoConfigure(); MarkDirty(); }
        }

        public Vector2 connectedAnchor
        {
            get { return _connectedAnchor; }
            set { _connectedAnchor = value; MarkDirty(); }
        }

        public bool autoConfigureConnectedAnchor
        {
            get { return _autoConfigureConnectedAnchor; }
            set { _autoConfigureConnectedAnchor = value; AutoConfigure(); MarkDirty(); }
        }

        internal void SetAutoConfigureDefault(bool value)
        {
            _autoConfigureConnectedAnchor = value;
        }

        internal override void OnConnectedBodyChanged()
        {
            AutoConfigure();
        }

        internal override void EngineAwake()
        {
            base.EngineAwake();
            AutoConfigure();
        }

        /// <summary>Places the connected anchor on the same world point as the anchor (Unity's auto-configuration).</summary>
        internal virtual void AutoConfigure()
        {
            if (!_autoConfigureConnectedAnchor) return;
            var world = transform.TransformPoint(_anchor);
            var cb = connectedBody;
            _connectedAnchor = cb != null ? (Vector2)cb.transform.InverseTransformPoint(world) : new Vector2(world.x, world.y);
        }

        internal Vector2 WorldAnchor { get { return transform.TransformPoint(_anchor); } }

        internal Vector2 WorldConnectedAnchor
        {
            get
            {
                var cb = connectedBody;
                return cb != null ? (Vector2)cb.transform.TransformPoint(_connectedAnchor) : _connectedAnchor;
            }
        }
    }

    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        public DistanceJoint2D() { SetAutoConfigureDefault(false); }

        float _distance = 1f;
        bool _autoConfigureDistance = true;
        bool _maxDistanceOnly;

        public float distance
        {
            get { return _distance; }
            set { _distance = Mathf.Max(value, 0.005f); ApplyLength(); }
        }

        public bool autoConfigureDistance
        {
            get { return _autoConfigureDistance; }
            set { _autoConfigureDistance = value; AutoConfigure(); MarkDirty(); }
        }

        public bool maxDistanceOnly
        {
            get { return _maxDistanceOnly; }
            set { if (_maxDistanceOnly != value) { _maxDistanceOnly = value; MarkDirty(); } }
        }

        internal override void AutoConfigure()
        {
            base.AutoConfigure();
            if (_autoConfigureDistance)
                _distance = Mathf.Max((WorldAnchor - WorldConnectedAnchor).magnitude, 0.005f);
        }

        void ApplyLength()
        {
            var dj = joint as DistanceJoint;
            if (dj != null) { dj.Length = _distance; return; }
            var rj = joint as RopeJoint;
            if (rj != null) { rj.MaxLength = _distance; return; }
            MarkDirty();
        }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            if (_maxDistanceOnly)
                return new RopeJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), false) { MaxLength = distance };
            return new DistanceJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), false) { Length = distance };
        }
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public SpringJoint2D() { SetAutoConfigureDefault(false); }

        float _distance = 1f;
        bool _autoConfigureDistance = true;
        float _frequency = 1f;
        float _dampingRatio;

        public float distance
        {
            get { return _distance; }
            set { _distance = Mathf.Max(value, 0.005f); var dj = joint as DistanceJoint; if (dj != null) dj.Length = _distance; }
        }

        public bool autoConfigureDistance
        {
            get { return _autoConfigureDistance; }
            set { _autoConfigureDistance = value; AutoConfigure(); MarkDirty(); }
        }

        public float frequency
        {
            get { return _frequency; }
            set { _frequency = value; var dj = joint as DistanceJoint; if (dj != null) dj.Frequency = value; }
        }

        public float dampingRatio
        {
            get { return _dampingRatio; }
            set { _dampingRatio = value; var dj = joint as DistanceJoint; if (dj != null) dj.DampingRatio = value; }
        }

        internal override void AutoConfigure()
        {
            base.AutoConfigure();
            if (_autoConfigureDistance)
                _distance = Mathf.Max((WorldAnchor - WorldConnectedAnchor).magnitude, 0.005f);
        }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            return new DistanceJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), false)
            {
                Length = _distance,
                Frequency = _frequency,
                DampingRatio = _dampingRatio,
            };
        }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        bool _useMotor;
        bool _useLimits;
        JointMotor2D _motor = new JointMotor2D { maxMotorTorque = 10000f };
        JointAngleLimits2D _limits = new JointAngleLimits2D { min = 0f, max = 359f };
        float _referenceAngle;

        RevoluteJoint Revolute { get { return EnsureJoint() as RevoluteJoint; } }

        public bool useMotor
        {
            get { return _useMotor; }
            set { _useMotor = value; var j = joint as RevoluteJoint; if (j != null) { j.MotorEnabled = value; WakeBodies(); } }
        }

        public bool useLimits
        {
            get { return _useLimits; }
            set { _useLimits = value; var j = joint as RevoluteJoint; if (j != null) { j.LimitEnabled = value; WakeBodies(); } }
        }

        public JointMotor2D motor
        {
            get { return _motor; }
            set { _motor = value; ApplyMotor(joint as RevoluteJoint); WakeBodies(); }
        }

        public JointAngleLimits2D limits
        {
            get { return _limits; }
            set { _limits = value; ApplyLimits(joint as RevoluteJoint); WakeBodies(); }
        }

        public float referenceAngle { get { return _referenceAngle; } }

        /// <summary>Degrees between the bodies relative to the angle at creation (Unity's sign convention).</summary>
        public float jointAngle
        {
            get { var j = Revolute; return j != null ? j.JointAngle * Mathf.Rad2Deg : 0f; }
        }

        /// <summary>Degrees per second.</summary>
        public float jointSpeed
        {
            get { var j = Revolute; return j != null ? j.JointSpeed * Mathf.Rad2Deg : 0f; }
        }

        public JointLimitState2D limitState
        {
            get
            {
                var j = Revolute;
                if (j == null || !_useLimits) return JointLimitState2D.Inactive;
                if (Mathf.Abs(_limits.max - _limits.min) < 0.01f) return JointLimitState2D.EqualLimits;
                float a = jointAngle;
                if (a <= _limits.min + 0.01f) return JointLimitState2D.LowerLimit;
                if (a >= _limits.max - 0.01f) return JointLimitState2D.UpperLimit;
                return JointLimitState2D.Inactive;
            }
        }

        public float GetMotorTorque(float timeStep)
        {
            var j = Revolute;
            return j != null && timeStep > 0f ? j.GetMotorTorque(1f / timeStep) : 0f;
        }

        void WakeBodies()
        {
            if (joint == null) return;
            joint.BodyA.Awake = true;
            joint.BodyB.Awake = true;
        }

        // Body A is this joint's rigidbody, body B the connected one (or the ground): angles are B relative to A,
        // so a positive motor speed turns this body clockwise against a fixed connected body.
        void ApplyMotor(RevoluteJoint j)
        {
            if (j == null) return;
            j.MotorSpeed = _motor.motorSpeed * Mathf.Deg2Rad;
            j.MaxMotorTorque = _motor.maxMotorTorque;
        }

        void ApplyLimits(RevoluteJoint j)
        {
            if (j == null) return;
            j.SetLimits(_limits.min * Mathf.Deg2Rad, _limits.max * Mathf.Deg2Rad);
        }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            var j = new RevoluteJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), false);
            j.ReferenceAngle = b.Rotation - a.Rotation;
            _referenceAngle = j.ReferenceAngle * Mathf.Rad2Deg;
            ApplyMotor(j);
            ApplyLimits(j);
            j.MotorEnabled = _useMotor;
            j.LimitEnabled = _useLimits;
            return j;
        }
    }

    /// <summary>
    /// Unity's SliderJoint2D also has limitState, referenceAngle and GetMotorForce; this stub has
    /// none of them.
    /// </summary>
    public sealed class SliderJoint2D : AnchoredJoint2D
    {
        float _angle;
        bool _autoConfigureAngle = true;
        bool _useMotor;
        bool _useLimits;
        JointMotor2D _motor = new JointMotor2D { maxMotorTorque = 10000f };
        JointTranslationLimits2D _limits;

        PrismaticJoint Prismatic { get { return EnsureJoint() as PrismaticJoint; } }

        public float angle
        {
            get { return _angle; }
            set { _angle = value; MarkDirty(); }
        }

        public bool autoConfigureAngle
        {
            get { return _autoConfigureAngle; }
            set { _autoConfigureAngle = value; MarkDirty(); }
        }

        public bool useMotor
        {
            get { return _useMotor; }
            set { _useMotor = value; var j = joint as PrismaticJoint; if (j != null) j.MotorEnabled = value; }
        }

        public bool useLimits
        {
            get { return _useLimits; }
            set { _useLimits = value; var j = joint as PrismaticJoint; if (j != null) j.LimitEnabled = value; }
        }

        public JointMotor2D motor
        {
            get { return _motor; }
            set { _motor = value; ApplyMotor(joint as PrismaticJoint); }
        }

        public JointTranslationLimits2D limits
        {
            get { return _limits; }
            set { _limits = value; var j = joint as PrismaticJoint; if (j != null) j.SetLimits(value.min, value.max); }
        }

        public float jointTranslation
        {
            get { var j = Prismatic; return j != null ? j.JointTranslation : 0f; }
        }

        public float jointSpeed
        {
            get { var j = Prismatic; return j != null ? j.JointSpeed : 0f; }
        }

        void ApplyMotor(PrismaticJoint j)
        {
            if (j == null) return;
            j.MotorSpeed = _motor.motorSpeed;
            j.MaxMotorForce = _motor.maxMotorTorque;
        }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            // The slide axis is given in this object's space (degrees); auto-configured, it runs from the anchor to the connected anchor.
            var between = WorldConnectedAnchor - WorldAnchor;
            if (_autoConfigureAngle && between.sqrMagnitude > 1e-8f) _angle = Mathf.Atan2(between.y, between.x) * Mathf.Rad2Deg - transform.eulerAngles.z;
            float rad = (_angle + transform.eulerAngles.z) * Mathf.Deg2Rad;
            var worldAxis = new AV(Mathf.Cos(rad), Mathf.Sin(rad));
            var j = new PrismaticJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), a.GetLocalVector(worldAxis), false);
            j.SetLimits(_limits.min, _limits.max);
            j.LimitEnabled = _useLimits;
            ApplyMotor(j);
            j.MotorEnabled = _useMotor;
            return j;
        }
    }

    /// <summary>
    /// Unity's FixedJoint2D also exposes referenceAngle; this stub does not.
    /// </summary>
    public sealed class FixedJoint2D : AnchoredJoint2D
    {
        /// <summary>
        /// Setting frequency or dampingRatio here only stores the value and does not mark the joint
        /// dirty, so a joint that is already built keeps the old values until something else
        /// rebuilds it; in Unity the change applies to the running joint.
        /// </summary>
        public float frequency { get; set; }
        public float dampingRatio { get; set; }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            var j = new WeldJoint(a, b, OwnLocal(anchor), OtherLocal(connectedAnchor), false);
            j.ReferenceAngle = b.Rotation - a.Rotation;
            j.FrequencyHz = frequency;
            j.DampingRatio = dampingRatio;
            return j;
        }
    }

    public sealed class TargetJoint2D : Joint2D
    {
        Vector2 _anchor;
        /// <summary>
        /// Unity's TargetJoint2D also has autoConfigureTarget, which sets the target to the
        /// anchor's world position; this stub has no such option, so the target stays at the origin
        /// until it is set.
        /// </summary>
        Vector2 _target;
        float _maxForce = 10000f;
        float _frequency = 5f;
        float _dampingRatio = 1f;

        public Vector2 anchor { get { return _anchor; } set { _anchor = value; MarkDirty(); } }

        public Vector2 target
        {
            get { return _target; }
            set
            {
                _target = value;
                var j = joint as FixedMouseJoint;
                if (j != null) { j.WorldAnchorB = PhysicsWorld2D.ToAether(value); j.BodyA.Awake = true; }
            }
        }

        public float maxForce { get { return _maxForce; } set { _maxForce = value; MarkDirty(); } }
        public float frequency { get { return _frequency; } set { _frequency = value; MarkDirty(); } }
        public float dampingRatio { get { return _dampingRatio; } set { _dampingRatio = value; MarkDirty(); } }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            var world = transform.TransformPoint(_anchor);
            var j = new FixedMouseJoint(a, new AV(world.x, world.y));
            j.MaxForce = _maxForce * a.Mass;
            j.Frequency = _frequency;
            j.DampingRatio = _dampingRatio;
            j.WorldAnchorB = PhysicsWorld2D.ToAether(_target);
            return j;
        }
    }

    public sealed class FrictionJoint2D : AnchoredJoint2D
    {
        float _maxForce = 1f;
        float _maxTorque = 1f;

        public float maxForce { get { return _maxForce; } set { _maxForce = value; MarkDirty(); } }
        public float maxTorque { get { return _maxTorque; } set { _maxTorque = value; MarkDirty(); } }

        internal override AJoint CreateJoint(Body a, Body b)
        {
            var world = transform.TransformPoint(anchor);
            return new FrictionJoint(a, b, new AV(world.x, world.y), true) { MaxForce = _maxForce, MaxTorque = _maxTorque };
        }
    }
}
