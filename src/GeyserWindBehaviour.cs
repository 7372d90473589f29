/*
 * Draws a flat wind plume as a four-by-four grid of vertices. Its inner rectangle is opaque and
 * its margins fade to transparent through vertex alpha. The whole plume fades in and out by
 * animating the alpha of a per-instance material tint. OnEnable prepares that material and zeroes
 * its alpha before Update can animate it. TurnOn and TurnOff only choose a target alpha, start the
 * fade and toggle the optional leaves emission; Update then carries the fade out frame by frame.
 */
using JetBrains.Annotations;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class GeyserWindBehaviour : MonoBehaviour
{
	public ParticleSystem leavesEffect;
	public Material material;
	public Vector2 size = Vector2.one;
	/// <summary>
	/// Left, right, bottom and top margin widths, read by CreateMesh in x, y, z, w order; the fade
	/// band lies in these margins.
	/// </summary>
	public Vector4 margin = new Vector4(.1f, .1f, .1f, .1f);
	public float animationSpeed = 3;

	private bool _animating;

	private Color _opacity = new Color(1, 1, 1, 0);
	private float _targetOpacity;

	/// <summary>
	/// Tint alpha the material had when first enabled; TurnOn fades back to this value.
	/// </summary>
	private float _target;

	private bool _targetStored;

	private Mesh _mesh;

	private Vector3[] _vertices;

	private int[] _triangles;

	private Color[] _vertexColors;

	[UsedImplicitly]
	public void OnEnable()
	{
		if (material == null)
		{
			material = new Material(Shader.Find("Unlit/Wind Shader"));
			GetComponent<MeshRenderer>().material = material;
		}
		else
		{
			// Cloning gives this object its own material, so fading its tint does not change other
			// renderers that share the asset.
			material = Instantiate(material);
			GetComponent<MeshRenderer>().material = material;
		}

		_opacity = material.GetColor("_TintColor");
		// Only the first enable records the target. After that, the material field holds the
		// instance whose alpha was zeroed below, so a later enable would read 0 or a mid-fade
		// value and the plume could never fade back in.
		if (!_targetStored)
		{
			_target = _opacity.a;
			_targetStored = true;
		}
		_opacity.a = 0;

		material.SetColor("_TintColor", _opacity);
	}

	[UsedImplicitly]
	private void Update()
	{
		if (_animating)
		{
			// Each frame closes animationSpeed × deltaTime of the remaining gap; for example 3 ×
			// 1/60 = 0.05, or 5% per frame at 60 fps. The value never lands exactly, so the snap
			// below ends the fade once it is within 0.02.
			_opacity.a = Mathf.Lerp(_opacity.a, _targetOpacity, animationSpeed * Time.deltaTime);

			if (Mathf.Abs(_opacity.a - _targetOpacity) < 0.02f)
			{
				_opacity.a = _targetOpacity;
				_animating = false;
			}

			material.SetColor("_TintColor", _opacity);
		}
	}

	public void TurnOff()
	{
		if (leavesEffect != null)
		{
			var emission = leavesEffect.emission;
			emission.enabled = false;
		}

		_animating = true;
		_targetOpacity = 0;
	}

	public void TurnOn()
	{
		if (leavesEffect != null)
		{
			var emission = leavesEffect.emission;
			emission.enabled = true;

			var shape = leavesEffect.shape;
			// The leaves emitter radius is half the inner plume width, so leaves span the opaque
			// part; size comes from the last CreateMesh(width, length).
			shape.radius = size.x / 2;
		}

		_animating = true;
		_targetOpacity = _target;
	}

	public void CreateMesh(float width, float length)
	{
		// The inner opaque size is the full footprint minus both margins; for example width 3 with
		// margins 0.1 and 0.1 gives size.x 2.8.
		size = new Vector2(width - margin.x - margin.y, length - margin.z - margin.w);
		CreateMesh();
	}

	public void CreateMesh()
	{
		// Buffers are allocated once and overwritten on later calls, so running CreateMesh again
		// reshapes the same Mesh.
		if (_mesh == null)
		{
			_mesh = new Mesh();

			_vertices = new Vector3[16];

			_triangles = new int[6 * 9];

			_vertexColors = new Color[_vertices.Length];
		}

		Vector3 pos = Vector3.zero;
		// Starting at -(size.x/2 + margin.x) centres the inner rectangle on the local origin in x;
		// the mesh grows upward along y from 0.
		pos.x -= (size.x / 2 + margin.x);

		// Vertices
		_vertices[0] = pos;
		// Vertices form four rows of four, indexed row*4+column, with columns at the outer left,
		// inner left, inner right and outer right edges.
		_vertices[1] = pos + new Vector3(margin.x, 0);
		_vertices[2] = pos + new Vector3(margin.x + size.x, 0);
		_vertices[3] = pos + new Vector3(margin.x + size.x + margin.y, 0);

		_vertices[4] = pos + new Vector3(0, margin.z);
		_vertices[5] = pos + new Vector3(margin.x, margin.z);
		_vertices[6] = pos + new Vector3(margin.x + size.x, margin.z);
		_vertices[7] = pos + new Vector3(margin.x + size.x + margin.y, margin.z);

		_vertices[8] = pos + new Vector3(0, margin.z + size.y);
		_vertices[9] = pos + new Vector3(margin.x, margin.z + size.y);
		_vertices[10] = pos + new Vector3(margin.x + size.x, margin.z + size.y);
		_vertices[11] = pos + new Vector3(margin.x + size.x + margin.y, margin.z + size.y);

		// The two outer top corners sit at only half the top margin, so the top edge is bevelled.
		_vertices[12] = pos + new Vector3(0, margin.z + size.y + margin.w / 2);
		_vertices[13] = pos + new Vector3(margin.x, margin.z + size.y + margin.w);
		_vertices[14] = pos + new Vector3(margin.x + size.x, margin.z + size.y + margin.w);
		_vertices[15] = pos + new Vector3(margin.x + size.x + margin.y, margin.z + size.y + margin.w / 2);

		// Triangles
		int tindex = 0;
		// Builds one quad per cell of the 3×3 grid: it skips i = 3 and 7 (the last column of a
		// row) and stops before 11. That gives 9 quads × 6 indices, filling all 54 slots as
		// triangles (i, i+4, i+5) and (i, i+5, i+1).
		for (int i = 0; i < 11; i++)
		{
			if (i == 3 || i == 7) continue;

			_triangles[tindex] = i;
			++tindex;
			_triangles[tindex] = i + 4;
			++tindex;
			_triangles[tindex] = i + 5;
			++tindex;

			_triangles[tindex] = i;
			++tindex;
			_triangles[tindex] = i + 5;
			++tindex;
			_triangles[tindex] = i + 1;
			++tindex;
		}

		// Overwrites the bottom-right quad (slots 12–17, from i = 2) and the top-left quad (slots
		// 36–41, from i = 8) so they split along 3–6 and 9–12. With 0–5 and 10–15 from the loop,
		// every corner quad's diagonal then touches an opaque inner vertex, which keeps the fade
		// mirrored.
		_triangles[12] = 3;
		_triangles[13] = 2;
		_triangles[14] = 6;
		_triangles[15] = 3;
		_triangles[16] = 6;
		_triangles[17] = 7;

		_triangles[36] = 8;
		_triangles[37] = 12;
		_triangles[38] = 9;
		_triangles[39] = 9;
		_triangles[40] = 12;
		_triangles[41] = 13;

		// Vertex Colors
		_vertexColors[0] = new Color(1, 1, 1, 0);
		// Only the inner vertices 5, 6, 9 and 10 are opaque, so alpha falls from 1 at the inner
		// rectangle to 0 at every outer edge.
		_vertexColors[1] = new Color(1, 1, 1, 0);
		_vertexColors[2] = new Color(1, 1, 1, 0);
		_vertexColors[3] = new Color(1, 1, 1, 0);

		_vertexColors[4] = new Color(1, 1, 1, 0);
		_vertexColors[5] = new Color(1, 1, 1, 1);
		_vertexColors[6] = new Color(1, 1, 1, 1);
		_vertexColors[7] = new Color(1, 1, 1, 0);

		_vertexColors[8] = new Color(1, 1, 1, 0);
		_vertexColors[9] = new Color(1, 1, 1, 1);
		_vertexColors[10] = new Color(1, 1, 1, 1);
		_vertexColors[11] = new Color(1, 1, 1, 0);

		_vertexColors[12] = new Color(1, 1, 1, 0);
		_vertexColors[13] = new Color(1, 1, 1, 0);
		_vertexColors[14] = new Color(1, 1, 1, 0);
		_vertexColors[15] = new Color(1, 1, 1, 0);

		// Vertices are assigned before triangles because Unity rejects triangle indices beyond the
		// current vertex count.
		_mesh.vertices = _vertices;
		_mesh.triangles = _triangles;
		_mesh.colors = _vertexColors;
		GetComponent<MeshFilter>().mesh = _mesh;
	}
}
