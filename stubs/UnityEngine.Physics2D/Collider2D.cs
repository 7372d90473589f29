// Stand-in for UnityEngine.Collider2D and its shapes (Unity engine): Aether.Physics2D fixtures on the attached rigidbody's body, or on a static body of their own.
using System;
using System.Collections.Generic;
using nkast.Aether.Physics2D.Collision;
using nkast.Aether.Physics2D.Collision.Shapes;
using nkast.Aether.Physics2D.Common;
using nkast.Aether.Physics2D.Common.Decomposition;
using nkast.Aether.Physics2D.Dynamics;
using AV = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal readonly int physicsId = PhysicsWorld2D.NewId();
        internal readonly List<Fixture> fixtures = new List<Fixture>();
        [NonSerialized] Body _hostBody;
        [NonSerialized] Body _ownStaticBody;
        [NonSerialized] Rigidbody2D _attached;
        [NonSerialized] bool _live;
        bool _isTrigger;
        Vector2 _offset;
        PhysicsMaterial2D _sharedMaterial;
        float _density = 1f;
        [NonSerialized] int _filterLayer = -1;
        // The collider's pose relative to its body when the fixtures were built, to notice changes.
        [NonSerialized] Vector3 _builtRelPos;
        [NonSerialized] float _builtRelAngle;
        [NonSerialized] Vector3 _builtScale;
        [NonSerialized] Quaternion _builtRot;
        [NonSerialized] Transform _builtParent;

        internal Body HostBody { get { return _hostBody; } }
        internal bool IsLive { get { return _live; } }

        internal override void EngineAwake()
        {
            if (!_live && enabled && gameObject.activeInHierarchy) Rebuild();
        }

        internal override void EngineOnEnable()
        {
            if (!_live) Rebuild();
        }

        internal override void EngineOnDisable()
        {
            RemoveFixtures();
            _live = false;
            PhysicsWorld2D.ForgetCollider(this);
        }

        internal override void EngineOnDestroy()
        {
            RemoveFixtures();
            _live = false;
            PhysicsWorld2D.colliders.Remove(this);
            PhysicsWorld2D.ForgetCollider(this);
        }

        public bool isTrigger
        {
            get { return _isTrigger; }
            set
            {
                _isTrigger = value;
                foreach (var f in fixtures) f.IsSensor = value;
                if (_hostBody != null && _hostBody.BodyType != BodyType.Static) _hostBody.Awake = true;
            }
        }

        public Vector2 offset
        {
            get { return _offset; }
            set { _offset = value; RebuildIfLive(); }
        }

        public PhysicsMaterial2D sharedMaterial
        {
            get { return _sharedMaterial; }
            set { _sharedMaterial = value; ApplyMaterial(); }
        }

        public float density
        {
            get { return _density; }
            set { _density = value; RebuildIfLive(); }
        }

        public bool usedByEffector { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return _live ? _attached : FindRigidbody(); }
        }

        public int shapeCount { get { return fixtures.Count; } }

        public Bounds bounds
        {
            get
            {
                if (!_live || fixtures.Count == 0)
                    return new Bounds(transform.position, Vector3.zero);
                bool first = true;
                float minX = 0, minY = 0, maxX = 0, maxY = 0;
                foreach (var f in fixtures)
                {
                    for (int i = 0; i < f.Shape.ChildCount; i++)
                    {
                        AABB box;
                        var xf = f.Body.GetTransform();
                        f.Shape.ComputeAABB(out box, ref xf, i);
                        if (first) { minX = box.LowerBound.X; minY = box.LowerBound.Y; maxX = box.UpperBound.X; maxY = box.UpperBound.Y; first = false; }
                        else
                        {
                            minX = Mathf.Min(minX, box.LowerBound.X); minY = Mathf.Min(minY, box.LowerBound.Y);
                            maxX = Mathf.Max(maxX, box.UpperBound.X); maxY = Mathf.Max(maxY, box.UpperBound.Y);
                        }
                    }
                }
                var z = transform.position.z;
                var b = new Bounds();
                b.SetMinMax(new Vector3(minX, minY, z), new Vector3(maxX, maxY, z));
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            var p = PhysicsWorld2D.ToAether(point);
            foreach (var f in fixtures)
                if (f.Body.Enabled && Geometry2D.FixtureContainsPoint(f, p)) return true;
            return false;
        }

        public bool IsTouching(Collider2D collider)
        {
            return collider != null && PhysicsWorld2D.AreTouching(this, collider);
        }

        public bool IsTouchingLayers()
        {
            return PhysicsWorld2D.IsTouchingAny(this, ~0);
        }

        public bool IsTouchingLayers(int layerMask)
        {
            return PhysicsWorld2D.IsTouchingAny(this, layerMask);
        }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            return PhysicsWorld2D.GetContacts(this, contacts);
        }

        Rigidbody2D FindRigidbody()
        {
            var rb = GetComponentInParent<Rigidbody2D>();
            if (rb != null && rb.IsDestroyedForPhysics) rb = null;
            return rb;
        }

        void RebuildIfLive()
        {
            if (_live) Rebuild();
        }

        /// <summary>(Re)creates the fixtures on the right body from the current shape and transforms.</summary>
        internal void Rebuild()
        {
            RemoveFixtures();
            if (!enabled || !gameObject.activeInHierarchy) { _live = false; return; }
            PhysicsWorld2D.Ensure();
            if (!PhysicsWorld2D.colliders.Contains(this)) PhysicsWorld2D.colliders.Add(this);
            _live = true;
            _attached = FindRigidbody();
            Body host = null;
            if (_attached != null) host = _attached.EnsureBodyAtTransform();
            var t = transform;
            if (host == null)
            {
                _attached = null;
                if (_ownStaticBody == null || _ownStaticBody.World == null)
                {
                    _ownStaticBody = PhysicsWorld2D.world.CreateBody(AV.Zero, 0f, BodyType.Static);
                    _ownStaticBody.Tag = this;
                }
                _ownStaticBody.SetTransform(new AV(t.position.x, t.position.y), t.eulerAngles.z * Mathf.Deg2Rad);
                host = _ownStaticBody;
            }
            else if (_ownStaticBody != null)
            {
                if (_ownStaticBody.World != null) PhysicsWorld2D.world.Remove(_ownStaticBody);
                _ownStaticBody = null;
            }
            _hostBody = host;
            RememberPose();

            var shapes = new List<Shape>();
            BuildShapes(shapes);
            foreach (var s in shapes)
            {
                s.Density = _density;
                var f = host.CreateFixture(s);
                f.Tag = this;
                f.IsSensor = _isTrigger;
                fixtures.Add(f);
            }
            _filterLayer = -1;
            ApplyFilter(false);
            ApplyMaterial();
            if (_attached != null) _attached.ApplyMass();
        }

        void RemoveFixtures()
        {
            if (fixtures.Count > 0)
            {
                foreach (var f in fixtures)
                    if (f.Body != null && f.Body.World != null) f.Body.Remove(f);
                fixtures.Clear();
                if (_attached != null && _attached.body != null) _attached.ApplyMass();
            }
            if (_ownStaticBody != null && _ownStaticBody.World != null)
            {
                PhysicsWorld2D.world.Remove(_ownStaticBody);
            }
            _ownStaticBody = null;
            _hostBody = null;
        }

        internal void ApplyMaterial()
        {
            var m = _sharedMaterial ?? (_attached != null ? _attached.sharedMaterial : null);
            float friction = m != null ? m.friction : 0.4f;
            float bounce = m != null ? m.bounciness : 0f;
            foreach (var f in fixtures)
            {
                f.Friction = friction;
                f.Restitution = bounce;
            }
        }

        /// <summary>Applies the layer collision matrix: category = own layer, mask = the layers it collides with.</summary>
        internal void ApplyFilter(bool force)
        {
            int layer = gameObject.layer;
            if (!force && layer == _filterLayer) return;
            _filterLayer = layer;
            // Only 31 category bits are used: layer 31 is given layer 30's bit and bit 31 is
            // cleared from the mask, so other colliders treat layer 31 as layer 30, unlike Unity,
            // which keeps all 32 layers apart.
            var cat = (Category)(layer < 31 ? 1 << layer : 1 << 30);
            var mask = (Category)(Physics2D.GetLayerCollisionMask(layer) & 0x7FFFFFFF);
            foreach (var f in fixtures)
            {
                f.CollisionCategories = cat;
                f.CollidesWith = mask;
            }
        }

        internal void ForceRefilter()
        {
            foreach (var f in fixtures)
            {
                var g = f.CollisionGroup;
                f.CollisionGroup = (short)(g == 0 ? 1 : 0);
                f.CollisionGroup = g;
            }
        }

        void RememberPose()
        {
            var t = transform;
            _builtParent = t.parent;
            _builtScale = t.lossyScale;
            if (_attached != null)
            {
                var bt = _attached.transform;
                if (bt == t) return;
                _builtRelPos = bt.InverseTransformPoint(t.position);
                _builtRelAngle = t.eulerAngles.z - bt.eulerAngles.z;
            }
            else
            {
                _builtRelPos = t.position;
                _builtRot = t.rotation;
            }
        }

        /// <summary>Before a step: follow moved transforms, layer changes and re-parenting.</summary>
        internal void SyncBeforeStep()
        {
            if (!_live) return;
            if (_attached != null && (!PhysicsWorld2D.IsAlive(_attached) || _attached.IsDestroyedForPhysics)) { Rebuild(); return; }
            var t = transform;
            if (t.parent != _builtParent) { Rebuild(); return; }
            if (t.lossyScale != _builtScale) { Rebuild(); return; }
            if (_attached == null)
            {
                // A static collider whose transform moved.
                if (t.position != _builtRelPos || t.rotation != _builtRot)
                {
                    if (_ownStaticBody != null)
                        _ownStaticBody.SetTransform(new AV(t.position.x, t.position.y), t.eulerAngles.z * Mathf.Deg2Rad);
                    RememberPose();
                }
            }
            else
            {
                var bt = _attached.transform;
                if (bt != t && (bt.InverseTransformPoint(t.position) != _builtRelPos
                    || Mathf.Abs(Mathf.DeltaAngle(t.eulerAngles.z - bt.eulerAngles.z, _builtRelAngle)) > 1e-4f))
                {
                    Rebuild();
                    return;
                }
            }
            ApplyFilter(false);
        }

        /// <summary>Converts a point in this collider's local space to the host body's frame.</summary>
        internal AV ToBodyLocal(Vector2 local)
        {
            var world = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            return _hostBody.GetLocalPoint(new AV(world.x, world.y));
        }

        internal float ScaleMax()
        {
            var s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        internal virtual void BuildShapes(List<Shape> shapes) { }

        /// <summary>Adds a polygon given in this collider's local space (convex pieces, at most 8 vertices each).</summary>
        internal void AddPolygon(List<Shape> shapes, IList<Vector2> localPoints)
        {
            if (localPoints == null || localPoints.Count < 3) return;
            var verts = new Vertices(localPoints.Count);
            foreach (var p in localPoints) verts.Add(ToBodyLocal(p + _offset));
            if (Mathf.Abs(verts.GetSignedArea()) < 1e-8f) return;
            if (!verts.IsCounterClockWise()) verts.Reverse();
            if (verts.Count <= nkast.Aether.Physics2D.Settings.MaxPolygonVertices && verts.IsConvex())
            {
                shapes.Add(new PolygonShape(verts, _density));
                return;
            }
            List<Vertices> parts;
            try { parts = Triangulate.ConvexPartition(verts, TriangulationAlgorithm.Earclip, true, 0.001f, true); }
            catch (Exception) { return; }
            foreach (var part in parts)
            {
                if (part.Count < 3 || Mathf.Abs(part.GetSignedArea()) < 1e-8f) continue;
                if (!part.IsCounterClockWise()) part.Reverse();
                shapes.Add(new PolygonShape(part, _density));
            }
        }

        internal void AddCircle(List<Shape> shapes, Vector2 localCenter, float localRadius)
        {
            var c = new CircleShape(Mathf.Max(localRadius * ScaleMax(), 0.0001f), _density);
            c.Position = ToBodyLocal(localCenter + _offset);
            shapes.Add(c);
        }

        internal void AddEdges(List<Shape> shapes, IList<Vector2> localPoints)
        {
            if (localPoints == null) return;
            for (int i = 0; i + 1 < localPoints.Count; i++)
            {
                var a = ToBodyLocal(localPoints[i] + _offset);
                var b = ToBodyLocal(localPoints[i + 1] + _offset);
                if ((a - b).LengthSquared() < 1e-10f) continue;
                shapes.Add(new EdgeShape(a, b));
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        float _radius = 0.5f;

        public float radius
        {
            get { return _radius; }
            set { _radius = value; Rebuild(); }
        }

        internal override void BuildShapes(List<Shape> shapes)
        {
            AddCircle(shapes, Vector2.zero, _radius);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 _size = Vector2.one;

        public Vector2 size
        {
            get { return _size; }
            set { _size = value; Rebuild(); }
        }

        /// <summary>
        /// Stored but never read when the shape is built, so the corners stay sharp, unlike Unity,
        /// which rounds the box by this radius.
        /// </summary>
        public float edgeRadius { get; set; }

        /// <summary>
        /// Stored only; the size does not follow a tiled sprite here as it does in Unity.
        /// </summary>
        public bool autoTiling { get; set; }

        internal override void BuildShapes(List<Shape> shapes)
        {
            float hx = Mathf.Abs(_size.x) * 0.5f, hy = Mathf.Abs(_size.y) * 0.5f;
            if (hx <= 0f || hy <= 0f) return;
            AddPolygon(shapes, new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) });
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> _paths = new List<Vector2[]>
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public Vector2[] points
        {
            get { return _paths.Count > 0 ? (Vector2[])_paths[0].Clone() : new Vector2[0]; }
            set { SetPath(0, value); }
        }

        public int pathCount
        {
            get { return _paths.Count; }
            set
            {
                while (_paths.Count < value) _paths.Add(new Vector2[0]);
                while (_paths.Count > value) _paths.RemoveAt(_paths.Count - 1);
                Rebuild();
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])_paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            while (_paths.Count <= index) _paths.Add(new Vector2[0]);
            _paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
            Rebuild();
        }

        public int GetTotalPointCount()
        {
            int n = 0;
            foreach (var p in _paths) n += p.Length;
            return n;
        }

        internal override void BuildShapes(List<Shape> shapes)
        {
            foreach (var path in _paths) AddPolygon(shapes, path);
        }
    }

    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public sealed class CapsuleCollider2D : Collider2D
    {
        Vector2 _size = new Vector2(0.5f, 1f);
        CapsuleDirection2D _direction;

        public Vector2 size
        {
            get { return _size; }
            set { _size = value; Rebuild(); }
        }

        public CapsuleDirection2D direction
        {
            get { return _direction; }
            set { _direction = value; Rebuild(); }
        }

        internal override void BuildShapes(List<Shape> shapes)
        {
            float w = Mathf.Abs(_size.x), h = Mathf.Abs(_size.y);
            bool vertical = _direction == CapsuleDirection2D.Vertical;
            float r = (vertical ? w : h) * 0.5f;
            float half = Mathf.Max((vertical ? h : w) * 0.5f - r, 0f);
            if (r <= 0f) return;
            var axis = vertical ? Vector2.up : Vector2.right;
            if (half > 0f)
            {
                var side = vertical ? Vector2.right * r : Vector2.up * r;
                var a = axis * half;
                AddPolygon(shapes, new[] { -a - side, -a + side, a + side, a - side });
            }
            var s = transform.lossyScale;
            float scaleAcross = vertical ? Mathf.Abs(s.x) : Mathf.Abs(s.y);
            float scaleMax = ScaleMax();
            float localR = scaleMax > 0f ? r * scaleAcross / scaleMax : r;
            AddCircle(shapes, axis * half, localR);
            AddCircle(shapes, -axis * half, localR);
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] _points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points
        {
            get { return (Vector2[])_points.Clone(); }
            set { _points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; Rebuild(); }
        }

        public int pointCount { get { return _points.Length; } }

        public int edgeCount { get { return System.Math.Max(_points.Length - 1, 0); } }

        /// <summary>
        /// Stored but never read: each segment stays a thin edge, unlike Unity, which thickens the
        /// line by this radius.
        /// </summary>
        public float edgeRadius { get; set; }

        internal override void BuildShapes(List<Shape> shapes)
        {
            AddEdges(shapes, _points);
        }
    }
}
