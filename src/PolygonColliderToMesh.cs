/*
 * Turns the attached PolygonCollider2D's points into a flat mesh on the MeshFilter, triangulated
 * by Triangulator and optionally given UVs, then disables the collider. UpdateMesh is not a Unity
 * message, so it runs only when something calls it.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class PolygonColliderToMesh : MonoBehaviour {
    public bool generateUVs;

    public void UpdateMesh() {
        var totalPointCount = 0;

        var polyCollider = gameObject.GetComponent<PolygonCollider2D>();
        // Vertices are sized by and read from
        // points, which holds path 0.
        totalPointCount = polyCollider.points.Length;

        var meshFilter = GetComponent<MeshFilter>();
        var mesh = new Mesh();

        var points = polyCollider.points;

        var vertices = new Vector3[totalPointCount];

        var uv = new Vector2[polyCollider.points.Length];

        for (var i = 0; i < totalPointCount; i++) {
            var p = points[i];
            // Points are 2D, so z stays 0 and the mesh lies in the object's local XY plane.
            vertices[i] = new Vector3(p.x, p.y);
        }

        if (generateUVs) {
            var minX = float.MaxValue;
            var minY = float.MaxValue;
            var maxX = float.MinValue;
            var maxY = float.MinValue;

            for (var i = 0; i < totalPointCount; i++) {
                var p = points[i];
                minX = Mathf.Min(minX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxX = Mathf.Max(maxX, p.x);
                maxY = Mathf.Max(maxY, p.y);
            }

            for (var i = 0; i < totalPointCount; i++) {
                var p = points[i];
                // UVs map the points' bounding box onto 0..1: with x spanning -1 to 3, a point at
                // x = 1 gets u = 0.5.
                uv[i] = new Vector2((p.x - minX) / (maxX - minX), (p.y - minY) / (maxY - minY));
            }
        }

        // Triangulator indexes the same points array, so each returned index matches vertices[i].
        var tr = new Triangulator(points);
        var indices = tr.Triangulate();

        mesh.vertices = vertices;
        mesh.triangles = indices;

        if (generateUVs) {
            mesh.uv = uv;
        }

        meshFilter.mesh = mesh;
        polyCollider.enabled = false;
    }
}
