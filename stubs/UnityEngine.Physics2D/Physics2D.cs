// Stand-in for UnityEngine.Physics2D (Unity engine): settings, the layer collision matrix and queries answered from the Aether.Physics2D world.
using System;
using System.Collections.Generic;
using nkast.Aether.Physics2D.Collision;
using nkast.Aether.Physics2D.Dynamics;
using AV = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public const int IgnoreRaycastLayer = 1 << 2;

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        public static bool autoSimulation = true;
        public static bool callbacksOnDisable = true;
        public static int velocityIterations = 8;
        public static int positionIterations = 3;
        public static float defaultContactOffset = 0.01f;
        internal static bool simulatingManually;

        static readonly int[] _collisionMasks = NewMatrix();

        static int[] NewMatrix()
        {
            var m = new int[32];
            for (int i = 0; i < 32; i++) m[i] = ~0;
            return m;
        }

        internal static void ResetSettings()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
            autoSimulation = true;
            for (int i = 0; i < 32; i++) _collisionMasks[i] = ~0;
        }

        internal static int GetLayerCollisionMask(int layer)
        {
            return layer >= 0 && layer < 32 ? _collisionMasks[layer] : ~0;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            IgnoreLayerCollision(layer1, layer2, true);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                _collisionMasks[layer1] &= ~(1 << layer2);
                _collisionMasks[layer2] &= ~(1 << layer1);
            }
            else
            {
                _collisionMasks[layer1] |= 1 << layer2;
                _collisionMasks[layer2] |= 1 << layer1;
            }
            if (PhysicsWorld2D.world != null) PhysicsWorld2D.RefilterAll();
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return (_collisionMasks[layer1] & (1 << layer2)) == 0;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            var key = new PhysicsWorld2D.PairKey(collider1, collider2);
            bool changed = ignore ? PhysicsWorld2D.ignoredPairs.Add(key) : PhysicsWorld2D.ignoredPairs.Remove(key);
            if (!changed) return;
            // Let Aether re-run the contact filter on existing contacts of both colliders.
            collider1.ForceRefilter();
            collider2.ForceRefilter();
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return collider1 != null && collider2 != null
                && PhysicsWorld2D.ignoredPairs.Contains(new PhysicsWorld2D.PairKey(collider1, collider2));
        }

        /// <summary>Runs one step by hand (used when autoSimulation is off).</summary>
        public static bool Simulate(float step)
        {
            if (PhysicsWorld2D.world == null) return false;
            simulatingManually = true;
            try { PhysicsWorld2D.Step(step); }
            finally { simulatingManually = false; }
            return true;
        }

        // ---- filtering ----

        static bool Accept(Collider2D c, int layerMask, bool useTriggers, float minDepth, float maxDepth)
        {
            if (!PhysicsWorld2D.IsAlive(c)) return false;
            if (c.isTrigger && !useTriggers) return false;
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            float z = c.transform.position.z;
            if (z < minDepth || z > maxDepth) return false;
            return true;
        }

        static bool Accept(Collider2D c, ContactFilter2D filter)
        {
            int mask = filter.useLayerMask ? filter.layerMask.value : ~0;
            float minD = filter.useDepth ? filter.minDepth : float.NegativeInfinity;
            float maxD = filter.useDepth ? filter.maxDepth : float.PositiveInfinity;
            // Only the filter's layer mask, depth range and trigger setting are applied here;
            // Unity also drops colliders whose contact normal falls outside the filter's angle
            // range when useNormalAngle is set, and this stub never checks that.
            return Accept(c, mask, filter.useTriggers, minD, maxD);
        }

        /// <summary>Every live fixture whose broad-phase box touches the given box, each once.</summary>
        static List<Fixture> Candidates(Vector2 min, Vector2 max)
        {
            var list = new List<Fixture>();
            if (PhysicsWorld2D.world == null) return list;
            var box = new AABB(new AV(min.x, min.y), new AV(max.x, max.y));
            var seen = new HashSet<Fixture>();
            PhysicsWorld2D.world.QueryAABB(f =>
            {
                if (f.Tag is Collider2D && seen.Add(f)) list.Add(f);
                return true;
            }, ref box);
            return list;
        }

        // ---- point and circle overlaps ----

        static List<Collider2D> OverlapCircleList(Vector2 point, float radius, Func<Collider2D, bool> accept)
        {
            var result = new List<Collider2D>();
            var r = new Vector2(radius, radius);
            foreach (var f in Candidates(point - r, point + r))
            {
                var c = (Collider2D)f.Tag;
                if (result.Contains(c) || !accept(c)) continue;
                if (Geometry2D.CircleOverlaps(Geometry2D.GetWorldShape(f), point, radius)) result.Add(c);
            }
            return result;
        }

        static Func<Collider2D, bool> MaskFilter(int layerMask, float minDepth, float maxDepth)
        {
            return c => Accept(c, layerMask, queriesHitTriggers, minDepth, maxDepth);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            return OverlapCircle(point, radius, DefaultRaycastLayers);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            var list = OverlapCircleList(point, radius, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity));
            // When several colliders qualify, Unity returns the one with the lowest z coordinate;
            // this stub returns the first one in broad-phase query order and does not sort by z.
            return list.Count > 0 ? list[0] : null;
        }

        public static int OverlapCircle(Vector2 point, float radius, ContactFilter2D contactFilter, Collider2D[] results)
        {
            var list = OverlapCircleList(point, radius, c => Accept(c, contactFilter));
            return Copy(list, results);
        }

        public static int OverlapCircle(Vector2 point, float radius, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            var list = OverlapCircleList(point, radius, c => Accept(c, contactFilter));
            results.Clear();
            results.AddRange(list);
            return list.Count;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return OverlapCircleAll(point, radius, DefaultRaycastLayers);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleList(point, radius, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask, float minDepth, float maxDepth)
        {
            return OverlapCircleList(point, radius, MaskFilter(layerMask, minDepth, maxDepth)).ToArray();
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
        {
            return OverlapCircleNonAlloc(point, radius, results, DefaultRaycastLayers);
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            return Copy(OverlapCircleList(point, radius, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)), results);
        }

        static List<Collider2D> OverlapPointList(Vector2 point, Func<Collider2D, bool> accept)
        {
            var result = new List<Collider2D>();
            var p = new AV(point.x, point.y);
            foreach (var f in Candidates(point, point))
            {
                var c = (Collider2D)f.Tag;
                if (result.Contains(c) || !accept(c)) continue;
                if (Geometry2D.FixtureContainsPoint(f, p)) result.Add(c);
            }
            return result;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return OverlapPoint(point, DefaultRaycastLayers);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            var list = OverlapPointList(point, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity));
            // As with OverlapCircle, this returns the first match in query order, not the lowest-z
            // collider that Unity picks.
            return list.Count > 0 ? list[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return OverlapPointAll(point, DefaultRaycastLayers);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            return OverlapPointList(point, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)).ToArray();
        }

        static int Copy<T>(List<T> list, T[] results)
        {
            int n = Math.Min(list.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = list[i];
            return n;
        }

        // ---- casts ----

        static List<RaycastHit2D> CircleCastList(Vector2 origin, float radius, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            var hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            var d = direction.normalized;
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            var end = origin + d * distance;
            var r = new Vector2(radius, radius);
            var min = Vector2.Min(origin, end) - r;
            var max = Vector2.Max(origin, end) + r;
            var best = new Dictionary<Collider2D, RaycastHit2D>();
            foreach (var f in Candidates(min, max))
            {
                var c = (Collider2D)f.Tag;
                if (!accept(c)) continue;
                Vector2 point, normal;
                float t = Geometry2D.CircleCast(Geometry2D.GetWorldShape(f), origin, radius, d, distance, out point, out normal);
                if (t < 0f) continue;
                if (t == 0f && !queriesStartInColliders) continue;
                RaycastHit2D existing;
                if (best.TryGetValue(c, out existing) && existing.distance <= t) continue;
                best[c] = new RaycastHit2D(c, point, normal, t, distance > 0f ? t / distance : 0f, origin + d * t);
            }
            hits.AddRange(best.Values);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction)
        {
            return CircleCast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return CircleCast(origin, radius, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var list = CircleCastList(origin, radius, direction, distance, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity));
            return list.Count > 0 ? list[0] : default(RaycastHit2D);
        }

        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            return Copy(CircleCastList(origin, radius, direction, distance, c => Accept(c, contactFilter)), results);
        }

        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results)
        {
            return CircleCast(origin, radius, direction, contactFilter, results, float.PositiveInfinity);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return CircleCastList(origin, radius, direction, distance, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)).ToArray();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return CircleCastAll(origin, radius, direction, distance, DefaultRaycastLayers);
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            return Copy(CircleCastList(origin, radius, direction, distance, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)), results);
        }

        static List<RaycastHit2D> RaycastList(Vector2 origin, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            var hits = new List<RaycastHit2D>();
            if (PhysicsWorld2D.world == null || direction.sqrMagnitude < 1e-12f) return hits;
            var d = direction.normalized;
            if (float.IsInfinity(distance) || distance > 1e6f) distance = 1e6f;
            var end = origin + d * distance;
            var best = new Dictionary<Collider2D, RaycastHit2D>();
            PhysicsWorld2D.world.RayCast((f, point, normal, fraction) =>
            {
                var c = f.Tag as Collider2D;
                if (c == null || !accept(c)) return -1f;
                float t = fraction * distance;
                RaycastHit2D existing;
                if (!best.TryGetValue(c, out existing) || existing.distance > t)
                {
                    var p = new Vector2(point.X, point.Y);
                    best[c] = new RaycastHit2D(c, p, new Vector2(normal.X, normal.Y), t, fraction, p);
                }
                return 1f; // keep going: every hit is wanted
            }, new AV(origin.x, origin.y), new AV(end.x, end.y));
            if (queriesStartInColliders)
            {
                // Aether does not report rays that start inside a shape; Unity reports them at distance 0.
                var o = new AV(origin.x, origin.y);
                foreach (var f in Candidates(origin, origin))
                {
                    var c = (Collider2D)f.Tag;
                    if (!accept(c) || !Geometry2D.FixtureContainsPoint(f, o)) continue;
                    best[c] = new RaycastHit2D(c, origin, -d, 0f, 0f, origin);
                }
            }
            hits.AddRange(best.Values);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var list = RaycastList(origin, direction, distance, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity));
            return list.Count > 0 ? list[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastList(origin, direction, distance, MaskFilter(layerMask, float.NegativeInfinity, float.PositiveInfinity)).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, DefaultRaycastLayers);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var delta = end - start;
            return Raycast(start, delta, delta.magnitude, layerMask);
        }
    }
}
