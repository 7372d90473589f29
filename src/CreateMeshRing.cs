/*
 * Builds a procedural ring mesh, in edit mode and at runtime. SetUp caches this object's renderer
 * and filter and makes one material from the ring shader, looked up by name if none is set, with
 * the noise texture. It then calls CalculateRing, which samples points on a circle in the XY
 * plane, gives each point a five-vertex cross-shaped profile and joins neighbouring profiles with
 * triangles. CalculateRing relies on the filter cached by SetUp.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreateMeshRing : MonoBehaviour
{
	/// <summary>
	/// Facets per unit of circumference; the facet count is this times 2πr, rounded.
	/// </summary>
	public int numSegments = 4;
	/// <summary>
	/// Offset of each rim vertex from the centre line, along ±Z and radially in and out.
	/// </summary>
	public float rimSize = 0.25f;
	public float ringRadius = 1f;
	public float textureTiling = 0.1f;

	public Shader ringShader;
	public Texture2D noiseTexture;

	Vector3[] _positions;
	Mesh _ringMesh;
	Vector3[] _vertices;
	int[] _triangles;
	Vector2[] _uv1;
	Color[] _vertexColors;
	MeshRenderer _meshRenderer;
	MeshFilter _meshFilter;
	Material _ringMaterial;

	/// <summary>
	/// On repeated calls the cached components and material are reused, and only the radius and
	/// texture change before the rebuild.
	/// </summary>
	public void SetUp(float radius)
	{
		ringRadius = radius;

		if (_meshRenderer == null)
		{
			_meshRenderer = gameObject.GetComponent<MeshRenderer>();
		}

		if (_meshFilter == null)
		{
			_meshFilter = gameObject.GetComponent<MeshFilter>();
		}

		if (ringShader == null)
		{
			ringShader = Shader.Find("FX/Portal");
		}

		if (_ringMaterial == null)
		{
			_ringMaterial = new Material(ringShader);
		}

		_ringMaterial.SetTexture("_MainTex", noiseTexture);
		_meshRenderer.material = _ringMaterial;

		CalculateRing();
	}

	void CalculateRing()
	{
		// Example: radius 1 and 4 segments give round(25.13) = 25 facets, so deltaAngle is 2π/25.
		// If the count rounds to zero, no triangles are built.
		int cylinderFacetsCount = Mathf.RoundToInt(Mathf.PI * 2 * ringRadius * numSegments);
		float deltaAngle = (Mathf.PI * 2) / cylinderFacetsCount;

		//Calculate Positions Buffer			
		_positions = new Vector3[cylinderFacetsCount + 1];

		// The loop runs one past the facet count, so the last point sits at angle 2π on top of the
		// first and V can reach 1 without wrapping back to 0.
		for (int i = 0; i <= cylinderFacetsCount; i++)
		{
			float angle = deltaAngle * i;
			_positions[i] = new Vector3(Mathf.Sin(angle) * ringRadius, Mathf.Cos(angle) * ringRadius, 0);
		}

		//update the mesh
		_ringMesh = new Mesh();
		// Five vertices for each of the facets + 1 points.
		_vertices = new Vector3[cylinderFacetsCount * 5 + 5];
		_triangles = new int[cylinderFacetsCount * 24 + 24];
		_uv1 = new Vector2[cylinderFacetsCount * 5 + 5];
		_vertexColors = new Color[cylinderFacetsCount * 5 + 5];
		Vector3 offsetPos;
		for (int currentIndex = 0; currentIndex <= cylinderFacetsCount; currentIndex++)
		{
			//each segment will have 5 vertices

			offsetPos = Vector3.Normalize(-_positions[currentIndex]);

			// offsetPos points toward the centre, so slot 3 is the inner rim and slot 4 the outer
			// one. Slots 1 and 2 are the front and back rims, and slot 0 is the centre line.
			_vertices[currentIndex * 5 + 0] = _positions[currentIndex];
			_vertices[currentIndex * 5 + 1] = _positions[currentIndex] + new Vector3(0, 0, rimSize);
			_vertices[currentIndex * 5 + 2] = _positions[currentIndex] + new Vector3(0, 0, -rimSize);
			_vertices[currentIndex * 5 + 3] = _positions[currentIndex] + offsetPos * rimSize;
			_vertices[currentIndex * 5 + 4] = _positions[currentIndex] - offsetPos * rimSize;

			// U and vertex color both fall from the centre line (U 0, white) to every rim (U
			// textureTiling, black), while V runs from 0 to 1 around the ring.
			_uv1[currentIndex * 5 + 0] = new Vector2(0, currentIndex / (float)cylinderFacetsCount);
			_uv1[currentIndex * 5 + 1] = new Vector2(textureTiling, currentIndex / (float)cylinderFacetsCount);
			_uv1[currentIndex * 5 + 2] = new Vector2(textureTiling, currentIndex / (float)cylinderFacetsCount);
			_uv1[currentIndex * 5 + 3] = new Vector2(textureTiling, currentIndex / (float)cylinderFacetsCount);
			_uv1[currentIndex * 5 + 4] = new Vector2(textureTiling, currentIndex / (float)cylinderFacetsCount);

			_vertexColors[currentIndex * 5 + 0] = Color.white;
			_vertexColors[currentIndex * 5 + 1] = Color.black;
			_vertexColors[currentIndex * 5 + 2] = Color.black;
			_vertexColors[currentIndex * 5 + 3] = Color.black;
			_vertexColors[currentIndex * 5 + 4] = Color.black;
		}

		//create the indices for the vertices
		for (int segmentIndex = 0; segmentIndex < cylinderFacetsCount; segmentIndex++)
		{
			//triangle 1
			_triangles[segmentIndex * 24 + 0] = segmentIndex * 5 + 0;
			// Each segment joins point i (vertices i*5 to i*5+4) to point i+1 (i*5+5 to i*5+9)
			// with eight triangles. They form two per rim direction, a quad between both centre
			// vertices and the matching rims. In segment 0, triangles 1 and 2 span the +Z fin over
			// 0, 1, 6 and 5; 3 and 4 span −Z; 5 and 6 the outer rim; 7 and 8 the inner rim.
			_triangles[segmentIndex * 24 + 1] = segmentIndex * 5 + 1;
			_triangles[segmentIndex * 24 + 2] = segmentIndex * 5 + 6;

			//triangle 2
			_triangles[segmentIndex * 24 + 3] = segmentIndex * 5 + 0;
			_triangles[segmentIndex * 24 + 4] = segmentIndex * 5 + 6;
			_triangles[segmentIndex * 24 + 5] = segmentIndex * 5 + 5;

			//triangle 3
			_triangles[segmentIndex * 24 + 6] = segmentIndex * 5 + 0;
			_triangles[segmentIndex * 24 + 7] = segmentIndex * 5 + 5;
			_triangles[segmentIndex * 24 + 8] = segmentIndex * 5 + 2;

			//triangle 4
			_triangles[segmentIndex * 24 + 9] = segmentIndex * 5 + 2;
			_triangles[segmentIndex * 24 + 10] = segmentIndex * 5 + 5;
			_triangles[segmentIndex * 24 + 11] = segmentIndex * 5 + 7;

			//triangle 5
			_triangles[segmentIndex * 24 + 12] = segmentIndex * 5 + 0;
			_triangles[segmentIndex * 24 + 13] = segmentIndex * 5 + 4;
			_triangles[segmentIndex * 24 + 14] = segmentIndex * 5 + 5;

			//triangle 6
			_triangles[segmentIndex * 24 + 15] = segmentIndex * 5 + 5;
			_triangles[segmentIndex * 24 + 16] = segmentIndex * 5 + 4;
			_triangles[segmentIndex * 24 + 17] = segmentIndex * 5 + 9;

			//triangle 7
			_triangles[segmentIndex * 24 + 18] = segmentIndex * 5 + 0;
			_triangles[segmentIndex * 24 + 19] = segmentIndex * 5 + 5;
			_triangles[segmentIndex * 24 + 20] = segmentIndex * 5 + 8;

			//triangle 8
			_triangles[segmentIndex * 24 + 21] = segmentIndex * 5 + 0;
			_triangles[segmentIndex * 24 + 22] = segmentIndex * 5 + 8;
			_triangles[segmentIndex * 24 + 23] = segmentIndex * 5 + 3;
		}

		//push the properties to the Mesh
		_ringMesh.name = "Procedural mesh ring";
		_ringMesh.vertices = _vertices;
		_ringMesh.triangles = _triangles;
		_ringMesh.uv = _uv1;
		_ringMesh.colors = _vertexColors;
		_ringMesh.RecalculateBounds();

		//assign the mesh to the component
		_meshFilter.mesh = _ringMesh;
	}
}
