/*
 * Builds a grid mesh from layered 2D outlines: each entry in shapes is one row of vertices, and
 * UpdateMesh stitches each pair of neighbouring rows into quads. It gives every vertex a
 * normalized UV position on the grid and puts speed and frequency into the second UV channel, then
 * hands the new mesh to the MeshFilter.
 */
using UnityEngine;

public class BreakingWave : MonoBehaviour {

    [System.Serializable]
    public struct WaveShape
    {
        public Vector2[] points;
    }

    public WaveShape[] shapes;
	public float speed = 1;
	public float frequency = 2;

	public void UpdateMesh () {
        int layers = shapes.Length;
        // The first shape's point count sets the row width, and every other shape is read with
        // that count, so each shape needs at least that many points.
        int points = shapes[0].points.Length;
        var vertices = new Vector3[layers * points];
        var uv = new Vector2[layers * points];
        var uv2 = new Vector2[layers * points];
		// Each cell between two neighbouring rows and two neighbouring points gets two triangles
		// of three indices; for example, 3 layers of 4 points give 2 * 3 * 6 = 36 indices.
		var triangles = new int[(layers - 1) * (points - 1) * 6];

        int v, t;
        WaveShape shape;
        for (int s = 0; s < layers; s++)
        {
            shape = shapes[s];

            for (int p = 0; p < points; p++)
            {
                v = s * points + p;

                // point
                vertices[v] = shape.points[p];

                // uv
                uv[v] = new Vector2((float)p / (points - 1), (float)s / (layers - 1));

                // triangles
                if (p < points - 1 && s < layers - 1)
                {
                    // t numbers the cell whose corner is vertex v, with points - 1 cells per row;
                    // with 4 points, s = 1 and p = 2 give cell 5.
                    t = s * (points - 1) + p;
                    triangles[t * 6 + 0] = v;
                    triangles[t * 6 + 1] = v + points;
                    triangles[t * 6 + 2] = v + 1;
                    triangles[t * 6 + 3] = v + points + 1;
                    triangles[t * 6 + 4] = v + 1;
                    triangles[t * 6 + 5] = v + points;
                }

                // wave
                uv2[v] = new Vector2(speed, frequency);
            }
        }

        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.uv2 = uv2;
        mesh.triangles = triangles;

		MeshFilter filter = GetComponent<MeshFilter>();
		filter.mesh = mesh;

	}
}
