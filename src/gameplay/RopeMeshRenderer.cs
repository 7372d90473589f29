/*
 * Turns ropeDescription.points, given in world space, into a strip mesh. Each point gets two
 * vertices pushed sideways by half the width, and each pair of neighbouring points is joined by
 * one quad, with v running from 0 to 1 along the rope. The points must be refreshed before
 * UpdateMesh is called. A collapse rebuilds the mesh every frame with a shrinking width.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Draws a rope as a strip of quads through the points of its description, in world space.
	/// </summary>
	public class RopeMeshRenderer : MonoBehaviour
	{
		public PhysicsRopeDescription ropeDescription;
		public MeshFilter meshFilter;
		public float width = 0.15f;
		public float collapseDuration = 0.3f;

		private float _widthFactor = 1f;
		private Mesh _mesh;

		public void UpdateMesh()
		{
			var points = ropeDescription.points;
			if (points.Length < 2)
			{
				return;
			}

			if (_mesh == null)
			{
				_mesh = new Mesh();
				_mesh.MarkDynamic();
				meshFilter.mesh = _mesh;
			}

			// For n points there are 2n vertices and n−1 quads of six indices each; 3 points give
			// 6 vertices and 12 indices.
			var vertices = new Vector3[points.Length * 2];
			var uv = new Vector2[points.Length * 2];
			var triangles = new int[(points.Length - 1) * 6];
			float halfWidth = width * _widthFactor * 0.5f;
			for (int i = 0; i < points.Length; i++)
			{
				// End points count themselves as a neighbour, so their direction comes from one
				// side only; inner points use both neighbours.
				var previous = points[Mathf.Max(i - 1, 0)];
				var next = points[Mathf.Min(i + 1, points.Length - 1)];
				var direction = ((Vector2) (next - previous)).normalized;
				var side = new Vector3(-direction.y, direction.x, 0f) * halfWidth;
				// The mesh lives in this object's space, so each world point is converted.
				var local = transform.InverseTransformPoint(points[i]);
				vertices[2 * i] = local - side;
				vertices[2 * i + 1] = local + side;
				float v = (float) i / (points.Length - 1);
				uv[2 * i] = new Vector2(0f, v);
				uv[2 * i + 1] = new Vector2(1f, v);
			}

			for (int i = 0; i < points.Length - 1; i++)
			{
				int quad = 2 * i;
				triangles[6 * i] = quad;
				triangles[6 * i + 1] = quad + 1;
				triangles[6 * i + 2] = quad + 2;
				triangles[6 * i + 3] = quad + 1;
				triangles[6 * i + 4] = quad + 3;
				triangles[6 * i + 5] = quad + 2;
			}

			// Clearing the triangles first keeps old indices from pointing past a shorter vertex
			// array.
			_mesh.triangles = new int[0];
			_mesh.vertices = vertices;
			_mesh.uv = uv;
			_mesh.triangles = triangles;
			_mesh.RecalculateBounds();
		}

		/// <summary>
		/// The rope thins out to nothing; the coroutine ends when it is gone.
		/// </summary>
		public Coroutine CreateCollapseCoroutine()
		{
			return StartCoroutine(CollapseRoutine());
		}

		private IEnumerator CollapseRoutine()
		{
			float time = 0f;
			while (time < collapseDuration)
			{
				// With a duration of 0.3, at a time of 0.15 the factor is 0.5.
				_widthFactor = 1f - time / collapseDuration;
				UpdateMesh();
				yield return null;
				time += Time.deltaTime;
			}

			// The loop stops before the factor reaches zero, so the last rebuild forces a width of
			// zero.
			_widthFactor = 0f;
			UpdateMesh();
		}
	}
}
