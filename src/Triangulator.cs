/*
 * Splits a simple polygon given as 2D points into triangles by ear clipping and returns a flat
 * index array into the original points. Triangulate puts the vertex order counter-clockwise using
 * the signed Area, then repeatedly uses Snip to find a convex corner with no other remaining
 * vertex inside it (InsideTriangle) and cuts it off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator {
    private List<Vector2> m_points = new List<Vector2>();

    public Triangulator(Vector2[] points) {
        m_points = new List<Vector2>(points);
    }

    public int[] Triangulate() {
        var indices = new List<int>();

        var n = m_points.Count;
        if (n < 3)
            return indices.ToArray();

        var V = new int[n];
        if (Area() > 0) {
            for (var v = 0; v < n; v++)
                V[v] = v;
        }
        else {
            for (var v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        var nv = n;
        // count caps how many corners may be tried without a cut; once it runs out, the triangles
        // found so far are returned.
        var count = 2 * nv;
        var m = 0;
        for (var v = nv - 1; nv > 2;) {
            if ((count--) <= 0) {
                return indices.ToArray();
            }

            var u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            var w = v + 1;
            if (nv <= w)
                w = 0;

            // Square (0,0),(1,0),(1,1),(0,1): the first corner tried, 3,0,1, is an ear; V shrinks
            // to [1,2,3], the next cut gives 1,2,3, and the reversal returns 3,2,1,1,0,3.
            if (Snip(u, v, w, nv, V)) {
                var a = V[u]; var b = V[v]; var c = V[w];
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;
                var s = v;
                for (var t = v + 1; t < nv; t++) {
                    V[s] = V[t]; s++;
                }
                nv--;
                count = 2 * nv;
            }
        }

        // Reversing the whole list also reverses each triple, turning every triangle from
        // counter-clockwise to clockwise.
        indices.Reverse();
        return indices.ToArray();
    }

    private float Area() {
        var n = m_points.Count;
        var A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++) {
            var pval = m_points[p];
            var qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private bool Snip(int u, int v, int w, int n, int[] V) {
        int p;
        var A = m_points[V[u]];
        var B = m_points[V[v]];
        var C = m_points[V[w]];
        // A cross product below Mathf.Epsilon means a reflex or degenerate corner, which cannot be
        // an ear.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        for (p = 0; p < n; p++) {
            if ((p == u) || (p == v) || (p == w))
                continue;
            var P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // P counts as inside when it lies left of, or on, all three edges of the counter-clockwise
        // triangle, so points on an edge also block the cut.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
