// Stand-in helper for Unity's 2D physics queries (Unity engine): exact point, circle and swept-circle tests against Aether.Physics2D fixtures.
using System.Collections.Generic;
using nkast.Aether.Physics2D.Collision.Shapes;
using nkast.Aether.Physics2D.Dynamics;
using AV = nkast.Aether.Physics2D.Common.Vector2;
using AT = nkast.Aether.Physics2D.Common.Transform;

namespace UnityEngine
{
    internal static class Geometry2D
    {
        /// <summary>A fixture's shape in world space: a circle, or a polygon / open polyline.</summary>
        internal struct WorldShape
        {
            public bool isCircle;
            public Vector2 center;
            public float radius;
            public Vector2[] points;
            public bool closed;
        }

        internal static WorldShape GetWorldShape(Fixture f)
        {
            var xf = f.Body.GetTransform();
            var ws = new WorldShape();
            switch (f.Shape.ShapeType)
            {
                case ShapeType.Circle:
                    var c = (CircleShape)f.Shape;
                    ws.isCircle = true;
                    ws.center = ToU(AT.Multiply(c.Position, ref xf));
                    ws.radius = c.Radius;
                    break;
                case ShapeType.Polygon:
                    var p = (PolygonShape)f.Shape;
                    ws.points = new Vector2[p.Vertices.Count];
                    for (int i = 0; i < ws.points.Length; i++) ws.points[i] = ToU(AT.Multiply(p.Vertices[i], ref xf));
                    ws.closed = true;
                    break;
                case ShapeType.Edge:
                    var e = (EdgeShape)f.Shape;
                    ws.points = new[] { ToU(AT.Multiply(e.Vertex1, ref xf)), ToU(AT.Multiply(e.Vertex2, ref xf)) };
                    break;
                case ShapeType.Chain:
                    var ch = (ChainShape)f.Shape;
                    ws.points = new Vector2[ch.Vertices.Count];
                    for (int i = 0; i < ws.points.Length; i++) ws.points[i] = ToU(AT.Multiply(ch.Vertices[i], ref xf));
                    break;
            }
            return ws;
        }

        static Vector2 ToU(AV v) { return new Vector2(v.X, v.Y); }

        internal static bool FixtureContainsPoint(Fixture f, AV point)
        {
            var ws = GetWorldShape(f);
            var p = new Vector2(point.X, point.Y);
            if (ws.isCircle) return (p - ws.center).sqrMagnitude <= ws.radius * ws.radius;
            if (ws.closed) return PolygonContains(ws.points, p);
            return false;
        }

        static bool PolygonContains(Vector2[] pts, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                if ((pts[i].y > p.y) != (pts[j].y > p.y) &&
                    p.x < (pts[j].x - pts[i].x) * (p.y - pts[i].y) / (pts[j].y - pts[i].y) + pts[i].x)
                    inside = !inside;
            }
            return inside;
        }

        static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            var ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 <= 1e-12f) return a;
            float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
            return a + ab * t;
        }

        /// <summary>The closest point of the shape's outline to p, and whether p lies inside the shape.</summary>
        internal static Vector2 ClosestPoint(WorldShape ws, Vector2 p, out bool inside)
        {
            inside = false;
            if (ws.isCircle)
            {
                var d = p - ws.center;
                float m = d.magnitude;
                inside = m < ws.radius;
                if (m < 1e-9f) return ws.center + new Vector2(ws.radius, 0f);
                return ws.center + d * (ws.radius / m);
            }
            var pts = ws.points;
            Vector2 best = pts[0];
            float bestD = float.MaxValue;
            int n = ws.closed ? pts.Length : pts.Length - 1;
            for (int i = 0; i < n; i++)
            {
                var q = ClosestOnSegment(pts[i], pts[(i + 1) % pts.Length], p);
                float d = (q - p).sqrMagnitude;
                if (d < bestD) { bestD = d; best = q; }
            }
            if (ws.closed) inside = PolygonContains(pts, p);
            return best;
        }

        internal static bool CircleOverlaps(WorldShape ws, Vector2 center, float radius)
        {
            bool inside;
            var q = ClosestPoint(ws, center, out inside);
            if (inside) return true;
            return (q - center).sqrMagnitude <= radius * radius;
        }

        /// <summary>First t in [0, maxT] where the ray o + t d (d unit) enters the circle (c, r); -1 if none.</summary>
        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, float maxT)
        {
            var m = o - c;
            float b = Vector2.Dot(m, d);
            float cc = m.sqrMagnitude - r * r;
            if (cc > 0f && b > 0f) return -1f;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0f) t = 0f;
            return t <= maxT ? t : -1f;
        }

        /// <summary>First t where a circle of radius r moving from o along d touches the segment a-b; -1 if none.</summary>
        static float SweepSegment(Vector2 o, Vector2 d, float r, Vector2 a, Vector2 b, float maxT)
        {
            float best = -1f;
            var ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-9f)
            {
                var u = ab / len;
                var n = new Vector2(-u.y, u.x);
                // Both faces of the segment, offset by the radius.
                for (int side = 0; side < 2; side++)
                {
                    var nn = side == 0 ? n : -n;
                    float dn = Vector2.Dot(d, nn);
                    if (dn >= -1e-9f) continue; // moving away from or along this face
                    float dist = Vector2.Dot(o - a, nn) - r;
                    if (dist < -1e-5f) continue; // already past the face plane: handled by the overlap test
                    float t = Mathf.Max(dist / -dn, 0f);
                    if (t > maxT) continue;
                    var hit = o + d * t;
                    float along = Vector2.Dot(hit - a, u);
                    if (along < 0f || along > len) continue;
                    if (best < 0f || t < best) best = t;
                }
            }
            float ta = RayCircle(o, d, a, r, maxT);
            if (ta >= 0f && (best < 0f || ta < best)) best = ta;
            float tb = RayCircle(o, d, b, r, maxT);
            if (tb >= 0f && (best < 0f || tb < best)) best = tb;
            return best;
        }

        /// <summary>Sweeps a circle against a shape; returns the travel distance of the first touch or -1.</summary>
        internal static float CircleCast(WorldShape ws, Vector2 o, float r, Vector2 d, float maxT, out Vector2 point, out Vector2 normal)
        {
            point = Vector2.zero;
            normal = Vector2.zero;
            bool inside;
            var q0 = ClosestPoint(ws, o, out inside);
            float gap = (q0 - o).magnitude;
            if (inside || gap <= r + 1e-4f)
            {
                // Starts in (or touching) the collider: distance 0, the normal opposes the direction, as Unity reports.
                point = q0;
                normal = -d;
                return 0f;
            }
            float t;
            if (ws.isCircle)
            {
                t = RayCircle(o, d, ws.center, ws.radius + r, maxT);
            }
            else
            {
                t = -1f;
                var pts = ws.points;
                int n = ws.closed ? pts.Length : pts.Length - 1;
                for (int i = 0; i < n; i++)
                {
                    float ti = SweepSegment(o, d, r, pts[i], pts[(i + 1) % pts.Length], maxT);
                    if (ti >= 0f && (t < 0f || ti < t)) t = ti;
                }
            }
            if (t < 0f) return -1f;
            var centroid = o + d * t;
            bool ins;
            point = ClosestPoint(ws, centroid, out ins);
            var nrm = centroid - point;
            normal = nrm.sqrMagnitude > 1e-12f ? nrm.normalized : -d;
            return t;
        }
    }
}
