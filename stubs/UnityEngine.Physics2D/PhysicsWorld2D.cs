// Stand-in for Unity's 2D physics scene (Unity engine): one Aether.Physics2D world stepped once per fixed step, transform sync and 2D collision/trigger messages.
using System;
using System.Collections.Generic;
using nkast.Aether.Physics2D.Collision;
using nkast.Aether.Physics2D.Dynamics;
using nkast.Aether.Physics2D.Dynamics.Contacts;
using AV = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    /// <summary>Owns the Aether world, the registered bodies and colliders, and the contact bookkeeping.</summary>
    internal static class PhysicsWorld2D
    {
        internal static World world;
        static Body _groundBody;
        static bool _resetHooked;

        internal static readonly List<Rigidbody2D> rigidbodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Joint2D> joints = new List<Joint2D>();

        // Touching pairs of the last step (key: the two colliders in id order).
        static Dictionary<PairKey, PairInfo> _touching = new Dictionary<PairKey, PairInfo>();
        static Dictionary<PairKey, PairInfo> _next = new Dictionary<PairKey, PairInfo>();
        static readonly Dictionary<Body, Vector2> _preStepVelocity = new Dictionary<Body, Vector2>();
        internal static readonly HashSet<PairKey> ignoredPairs = new HashSet<PairKey>();
        static int _nextId = 1;

        internal struct PairKey : IEquatable<PairKey>
        {
            public readonly Collider2D a;
            public readonly Collider2D b;
            public PairKey(Collider2D x, Collider2D y)
            {
                if (x.physicsId <= y.physicsId) { a = x; b = y; } else { a = y; b = x; }
            }
            public bool Equals(PairKey o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
            public override bool Equals(object obj) { return obj is PairKey && Equals((PairKey)obj); }
            public override int GetHashCode() { return a.physicsId * 7919 ^ b.physicsId; }
        }

        internal class PairInfo
        {
            public bool trigger;
            public Vector2 normal; // from a to b
            public readonly List<Vector2> points = new List<Vector2>();
            public readonly List<float> separations = new List<float>();
            public Vector2 relativeVelocityBA; // velocity of b's body minus a's
        }

        internal static int NewId() { return _nextId++; }

        /// <summary>Creates the world on first use and hooks it into the player loop.</summary>
        internal static void Ensure()
        {
            if (!_resetHooked)
            {
                _resetHooked = true;
                PlayerLoop.resetHooks += ResetAll;
            }
            if (world != null)
            {
                if (PlayerLoop.physicsStep == null) PlayerLoop.physicsStep = Step;
                return;
            }
            world = new World(new AV(0f, 0f));
            world.ContactManager.ContactFilter = ShouldCollide;
            _groundBody = world.CreateBody(AV.Zero, 0f, BodyType.Static);
            PlayerLoop.physicsStep = Step;
        }

        internal static Body GroundBody { get { Ensure(); return _groundBody; } }

        static void ResetAll()
        {
            world = null;
            _groundBody = null;
            rigidbodies.Clear();
            colliders.Clear();
            joints.Clear();
            _touching.Clear();
            _next.Clear();
            ignoredPairs.Clear();
            _preStepVelocity.Clear();
            Rigidbody.all.Clear();
            Physics2D.ResetSettings();
        }

        static bool ShouldCollide(Fixture fa, Fixture fb)
        {
            var ca = fa.Tag as Collider2D;
            var cb = fb.Tag as Collider2D;
            if (ca == null || cb == null) return true;
            return !ignoredPairs.Contains(new PairKey(ca, cb));
        }

        internal static AV ToAether(Vector2 v) { return new AV(v.x, v.y); }
        internal static Vector2 ToUnity(AV v) { return new Vector2(v.X, v.Y); }

        internal static bool IsAlive(Object o) { return o != null; }

        /// <summary>One fixed step: sync moved transforms, step the world, write poses back, send messages.</summary>
        internal static void Step(float dt)
        {
            if (world == null || dt <= 0f) return;
            if (!Physics2D.autoSimulation && !Physics2D.simulatingManually) return;
            world.Gravity = AV.Zero; // gravity is applied per body with its gravityScale

            for (int i = colliders.Count - 1; i >= 0; i--)
            {
                var c = colliders[i];
                if (!IsAlive(c)) { colliders.RemoveAt(i); continue; }
                c.SyncBeforeStep();
            }
            for (int i = rigidbodies.Count - 1; i >= 0; i--)
            {
                var rb = rigidbodies[i];
                if (!IsAlive(rb)) { rigidbodies.RemoveAt(i); continue; }
                rb.SyncBeforeStep(dt);
            }
            for (int i = joints.Count - 1; i >= 0; i--)
            {
                var j = joints[i];
                if (!IsAlive(j)) { joints.RemoveAt(i); continue; }
                j.SyncBeforeStep();
            }

            _preStepVelocity.Clear();
            foreach (var rb in rigidbodies)
                if (rb.body != null) _preStepVelocity[rb.body] = ToUnity(rb.body.LinearVelocity);

            var iterations = new SolverIterations
            {
                VelocityIterations = Physics2D.velocityIterations,
                PositionIterations = Physics2D.positionIterations,
                TOIVelocityIterations = 8,
                TOIPositionIterations = 20,
                AutoClearForces = true,
            };
            world.Step(dt, ref iterations);

            var rbSnapshot = rigidbodies.ToArray();
            foreach (var rb in rbSnapshot)
                if (IsAlive(rb)) rb.SyncAfterStep(dt);
            var jointSnapshot = joints.ToArray();
            foreach (var j in jointSnapshot)
                if (IsAlive(j)) j.CheckBreak(dt);

            CollectContacts();
            CollectKinematicTriggers();
            SendMessages();
            Rigidbody.StepAll(dt);
        }

        static void CollectContacts()
        {
            _next.Clear();
            for (Contact c = world.ContactList.Next; c != null && c != world.ContactList; c = c.Next)
            {
                if (!c.IsTouching || !c.Enabled) continue;
                var ca = c.FixtureA.Tag as Collider2D;
                var cb = c.FixtureB.Tag as Collider2D;
                if (ca == null || cb == null || ReferenceEquals(ca, cb)) continue;
                var key = new PairKey(ca, cb);
                PairInfo info;
                if (!_next.TryGetValue(key, out info))
                {
                    info = new PairInfo();
                    info.trigger = c.FixtureA.IsSensor || c.FixtureB.IsSensor;
                    _next[key] = info;
                    var va = BodyVelocity(c.FixtureA.Body);
                    var vb = BodyVelocity(c.FixtureB.Body);
                    info.relativeVelocityBA = ReferenceEquals(key.a, ca) ? vb - va : va - vb;
                }
                if (info.trigger) continue;
                AV n;
                nkast.Aether.Physics2D.Common.FixedArray2<AV> pts;
                c.GetWorldManifold(out n, out pts);
                var normal = ToUnity(n);
                if (!ReferenceEquals(key.a, ca)) normal = -normal;
                info.normal = normal;
                for (int i = 0; i < c.Manifold.PointCount; i++)
                {
                    info.points.Add(ToUnity(pts[i]));
                    // Every contact point gets a separation of 0, whereas Unity's
                    // ContactPoint2D.separation reports the actual distance between the two
                    // colliders at that point.
                    info.separations.Add(0f);
                }
            }
        }

        /// <summary>
        /// Unity also reports triggers between a kinematic body and static or kinematic colliders, pairs for which
        /// Aether makes no contact; those overlaps are tested here.
        /// </summary>
        static void CollectKinematicTriggers()
        {
            foreach (var c in colliders)
            {
                if (!IsAlive(c) || !c.IsLive || c.fixtures.Count == 0) continue;
                var body = c.HostBody;
                if (body == null || !body.Enabled || body.BodyType != BodyType.Kinematic) continue;
                foreach (var f in c.fixtures)
                {
                    for (int child = 0; child < f.Shape.ChildCount; child++)
                    {
                        // The box from the body's pose now: a kinematic body moved by its transform may be asleep, its proxy stale.
                        AABB box;
                        var pose = f.Body.GetTransform();
                        f.Shape.ComputeAABB(out box, ref pose, child);
                        var fa = f;
                        int ia = child;
                        world.QueryAABB(g =>
                        {
                            var other = g.Tag as Collider2D;
                            if (other == null || g.Body == fa.Body || g.Body.BodyType == BodyType.Dynamic) return true;
                            if (!fa.IsSensor && !g.IsSensor) return true;
                            if (g.Body.BodyType == BodyType.Kinematic && other.physicsId < c.physicsId) return true; // each kinematic pair once
                            if ((fa.CollisionCategories & g.CollidesWith) == 0 || (g.CollisionCategories & fa.CollidesWith) == 0) return true;
                            var key = new PairKey(c, other);
                            if (_next.ContainsKey(key) || ignoredPairs.Contains(key)) return true;
                            var xfA = fa.Body.GetTransform();
                            var xfB = g.Body.GetTransform();
                            for (int ib = 0; ib < g.Shape.ChildCount; ib++)
                            {
                                if (nkast.Aether.Physics2D.Collision.Collision.TestOverlap(fa.Shape, ia, g.Shape, ib, ref xfA, ref xfB))
                                {
                                    _next[key] = new PairInfo { trigger = true };
                                    break;
                                }
                            }
                            return true;
                        }, ref box);
                    }
                }
            }
        }

        static Vector2 BodyVelocity(Body b)
        {
            Vector2 v;
            if (_preStepVelocity.TryGetValue(b, out v)) return v;
            return ToUnity(b.LinearVelocity);
        }

        static void SendMessages()
        {
            var previous = _touching;
            _touching = _next;
            _next = previous;

            // Handlers may disable or destroy colliders (which edits _touching), so work on copies.
            var current = new List<KeyValuePair<PairKey, PairInfo>>(_touching);
            var before = new List<KeyValuePair<PairKey, PairInfo>>(previous);
            var beforeKeys = new HashSet<PairKey>(previous.Keys);
            previous.Clear();
            foreach (var kv in before)
            {
                if (_touching.ContainsKey(kv.Key)) continue;
                Send(kv.Key, kv.Value, "Exit");
            }
            foreach (var kv in current)
            {
                var key = kv.Key;
                if (!IsAlive(key.a) || !IsAlive(key.b) || !_touching.ContainsKey(key)) continue;
                Send(key, kv.Value, beforeKeys.Contains(key) ? "Stay" : "Enter");
            }
        }

        /// <summary>Drops every pair that involves the collider (it was disabled or destroyed) and sends Exit for it.</summary>
        internal static void ForgetCollider(Collider2D collider)
        {
            if (_touching.Count == 0) return;
            List<PairKey> gone = null;
            foreach (var kv in _touching)
                if (ReferenceEquals(kv.Key.a, collider) || ReferenceEquals(kv.Key.b, collider))
                    (gone ?? (gone = new List<PairKey>())).Add(kv.Key);
            if (gone == null) return;
            foreach (var key in gone)
            {
                var info = _touching[key];
                _touching.Remove(key);
                Send(key, info, "Exit");
            }
        }

        static void Send(PairKey key, PairInfo info, string phase)
        {
            if (info.trigger)
            {
                string name = "OnTrigger" + phase + "2D";
                SendTo(key.a, name, key.b);
                SendTo(key.b, name, key.a);
            }
            else
            {
                string name = "OnCollision" + phase + "2D";
                SendTo(key.a, name, MakeCollision(key.a, key.b, info, false));
                SendTo(key.b, name, MakeCollision(key.b, key.a, info, true));
            }
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other, PairInfo info, bool selfIsB)
        {
            // Unity: the normal points from the other collider towards this one.
            var normal = selfIsB ? info.normal : -info.normal;
            var relative = selfIsB ? -info.relativeVelocityBA : info.relativeVelocityBA;
            var contacts = new ContactPoint2D[info.points.Count];
            for (int i = 0; i < contacts.Length; i++)
                contacts[i] = new ContactPoint2D(info.points[i], normal, info.separations[i], other, self, relative);
            return new Collision2D(other, self, relative, contacts);
        }

        static void SendTo(Collider2D self, string message, object arg)
        {
            if (!IsAlive(self)) return;
            var go = self.gameObject;
            if (go == null) return;
            GameObject.SendEngineMessage(go, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) GameObject.SendEngineMessage(rb.gameObject, message, arg);
        }

        internal static bool AreTouching(Collider2D a, Collider2D b)
        {
            return _touching.ContainsKey(new PairKey(a, b));
        }

        internal static bool IsTouchingAny(Collider2D a, int layerMask)
        {
            foreach (var key in _touching.Keys)
            {
                Collider2D other = ReferenceEquals(key.a, a) ? key.b : ReferenceEquals(key.b, a) ? key.a : null;
                if (other != null && IsAlive(other) && ((1 << other.gameObject.layer) & layerMask) != 0) return true;
            }
            return false;
        }

        internal static int GetContacts(Collider2D self, ContactPoint2D[] results)
        {
            int n = 0;
            foreach (var kv in _touching)
            {
                bool isA = ReferenceEquals(kv.Key.a, self), isB = ReferenceEquals(kv.Key.b, self);
                if (!isA && !isB || kv.Value.trigger) continue;
                var col = MakeCollision(self, isA ? kv.Key.b : kv.Key.a, kv.Value, isB);
                foreach (var cp in col.contacts)
                {
                    if (n >= results.Length) return n;
                    results[n++] = cp;
                }
            }
            return n;
        }

        /// <summary>Re-applies the layer collision matrix to every fixture (after IgnoreLayerCollision).</summary>
        internal static void RefilterAll()
        {
            foreach (var c in colliders)
                if (IsAlive(c)) c.ApplyFilter(true);
        }
    }
}
