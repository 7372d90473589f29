/*
 * Draws up to five lightning bolts as quads in one dynamic mesh. Each frame, BeginUpdateData
 * resets the count, AddLightning fills one slot per bolt, and UpdateMesh rebuilds the geometry.
 * Start builds the fixed triangle list and gives each slot a random value that rides in the vertex
 * colour alpha. UpdateMesh rebuilds the quads in use and collapses the slots used last frame but
 * not this one, so old bolts vanish.
 */
using UnityEngine;

namespace fenlevio.gameplay {
    public class IronMagnetLightningEffectRenderer : MonoBehaviour {
        public MeshRenderer meshRenderer;
        public MeshFilter meshFilter;

        /// <summary>
        /// Fixes the slot count, buffer sizes and triangle list; each bolt takes four vertices and
        /// six indices.
        /// </summary>
        const int LIGHTNING_COUNT = 5;
        const int VERTEX_COUNT = LIGHTNING_COUNT * 4;

        /// <summary>
        /// Every bolt samples v from 0 to this value.
        /// </summary>
        const float UV_SIZE_PER_LIGHTNING = 0.25f;

        /// <summary>
        /// Offset applied on both sides of the bolt line, so each quad is one unit wide.
        /// </summary>
        const float HALF_WIDTH = 0.5f;
        /// <summary>
        /// Bolt length that spans one texture repeat along u; a 6-unit bolt gets u from 0 to 2.
        /// </summary>
        const float LIGHTNING_LENGTH = 3f;

        /// <summary>
        /// AddLightning writes only start and end, so random keeps the value set in Start across
        /// frames.
        /// </summary>
        struct Lightning {
            public Vector2 start;
            public Vector2 end;
            public float random;
        }

        /// <summary>
        /// Count from the previous UpdateMesh, used to find slots that must be collapsed this
        /// frame.
        /// </summary>
        int _lastFrameUsedLightningCount = 0;
        int _usedLightningCount = 0;
        readonly Lightning[] _lightnings = new Lightning[LIGHTNING_COUNT];
        readonly Vector3[] _vertices = new Vector3[VERTEX_COUNT];
        readonly Vector2[] _uvs = new Vector2[VERTEX_COUNT];
        readonly Color32[] _colors32 = new Color32[VERTEX_COUNT];

        /// <summary>
        /// Old slot data stays in the arrays until the next UpdateMesh overwrites or collapses it.
        /// </summary>
        public void BeginUpdateData () {
            _usedLightningCount = 0;
        }

        public void AddLightning (Vector2 start, Vector2 end, Color color) {
            // Bolts past the fifth are dropped without notice.
            if (_usedLightningCount >= LIGHTNING_COUNT) { return; }

            // Lightning is a struct, so this copy has to be written back below or the new
            // endpoints are lost.
            var lightning = _lightnings[_usedLightningCount];
            lightning.start = start;
            lightning.end = end;
            _lightnings[_usedLightningCount] = lightning;

            // Alpha carries the slot's random value instead of the colour's alpha, e.g. random 0.5
            // gives alpha 127.
            var color32 = new Color32((byte)(color.r * 255), (byte)(color.g * 255), (byte)(color.b * 255), (byte)(lightning.random * 255));
            _colors32[_usedLightningCount * 4] = color32;
            _colors32[_usedLightningCount * 4 + 1] = color32;
            _colors32[_usedLightningCount * 4 + 2] = color32;
            _colors32[_usedLightningCount * 4 + 3] = color32;

            _usedLightningCount++;
        }

        void Start () {
            for (var i = 0; i < _lightnings.Length; i++) {
                var lightning = new Lightning();
                lightning.random = Random.value;
                _lightnings[i] = lightning;
            }

            meshRenderer.sortingLayerName = SortingLayers.BACKGROUND;
            meshRenderer.sortingOrder = 45;
            // MarkDynamic and the vertex buffer come before triangles, because the indices set
            // below must point at vertices that already exist.
            MeshRendererGlobalParent.Instance.Attach(transform);

            var mesh = new Mesh();
            mesh.MarkDynamic();
            mesh.vertices = _vertices;
            var triangles = new int[LIGHTNING_COUNT * 6];
            for (int i = 0; i < LIGHTNING_COUNT; i++) {
                int quadStartIndex = 4 * i;
                int triangleStartIndex = 6 * i;

                // Vertices 0 and 1 run along one side of the bolt, 2 and 3 along the other; slot 1
                // yields triangles 4,5,6 and 5,7,6.
                triangles[triangleStartIndex + 0] = quadStartIndex;
                triangles[triangleStartIndex + 1] = quadStartIndex + 1;
                triangles[triangleStartIndex + 2] = quadStartIndex + 2;

                triangles[triangleStartIndex + 3] = quadStartIndex + 1;
                triangles[triangleStartIndex + 4] = quadStartIndex + 3;
                triangles[triangleStartIndex + 5] = quadStartIndex + 2;
            }
            mesh.triangles = triangles;

            meshFilter.mesh = mesh;

            // With both counts zero nothing is uploaded, so the mesh starts with every vertex at
            // the origin.
            UpdateMesh(0.0f);
        }

        public void UpdateMesh (float dt) {
            var mesh = meshFilter.mesh;
            // Covers slots used now or last frame; if last frame used 3 and now 1, slots 1 and 2
            // get collapsed.
            var upperBound = Mathf.Max(_usedLightningCount, _lastFrameUsedLightningCount);

            for (var i = 0; i < upperBound; i++) {
                var lightning = _lightnings[i];
                var quadStartIndex = 4 * i;

                if (i < _usedLightningCount) {
                    var x1 = lightning.start.x;
                    var y1 = lightning.start.y;
                    var x2 = lightning.end.x;
                    var y2 = lightning.end.y;

                    var xDelta = x2 - x1;
                    var yDelta = y2 - y1;
                    // The offset is the unit normal (-dy, dx) times HALF_WIDTH; a bolt from (0,0)
                    // to (3,0) gives offset (0,0.5) and corners (0,-0.5), (3,-0.5), (0,0.5),
                    // (3,0.5). A zero-length bolt keeps a zero offset and a flat quad.
                    var distance = Mathf.Sqrt(xDelta * xDelta + yDelta * yDelta);
                    float offsetX = 0, offsetY = 0;
                    if (distance > 0) {
                        offsetX = -yDelta / distance * HALF_WIDTH;
                        offsetY = xDelta / distance * HALF_WIDTH;
                    }

                    _vertices[quadStartIndex].x = x1 - offsetX;
                    _vertices[quadStartIndex].y = y1 - offsetY;

                    _vertices[quadStartIndex + 1].x = x2 - offsetX;
                    _vertices[quadStartIndex + 1].y = y2 - offsetY;

                    _vertices[quadStartIndex + 2].x = x1 + offsetX;
                    _vertices[quadStartIndex + 2].y = y1 + offsetY;

                    _vertices[quadStartIndex + 3].x = x2 + offsetX;
                    _vertices[quadStartIndex + 3].y = y2 + offsetY;

                    var u1 = 0;
                    // u grows with length so the texture repeats; a 3-unit bolt gets u from 0 to
                    // 1.
                    var u2 = distance * (1f / LIGHTNING_LENGTH);
                    var v1 = 0;
                    var v2 = UV_SIZE_PER_LIGHTNING;
                    _uvs[quadStartIndex].x = u1;
                    _uvs[quadStartIndex].y = v1;

                    _uvs[quadStartIndex + 1].x = u2;
                    _uvs[quadStartIndex + 1].y = v1;

                    _uvs[quadStartIndex + 2].x = u1;
                    _uvs[quadStartIndex + 2].y = v2;

                    _uvs[quadStartIndex + 3].x = u2;
                    _uvs[quadStartIndex + 3].y = v2;
                } else {
                    // All four corners at the origin make zero-area triangles, hiding the slot
                    // without changing the triangle list.
                    _vertices[quadStartIndex].x = 0;
                    _vertices[quadStartIndex].y = 0;

                    _vertices[quadStartIndex + 1].x = 0;
                    _vertices[quadStartIndex + 1].y = 0;

                    _vertices[quadStartIndex + 2].x = 0;
                    _vertices[quadStartIndex + 2].y = 0;

                    _vertices[quadStartIndex + 3].x = 0;
                    _vertices[quadStartIndex + 3].y = 0;
                }
            }

            // A new Bounds is centred at the origin, so the origin is always inside; the loop also
            // takes in endpoints still stored in slots being collapsed.
            var bounds = new Bounds();
            for (var i = 0; i < upperBound; i++) {
                var lightning = _lightnings[i];
                bounds.Encapsulate(lightning.start);
                bounds.Encapsulate(lightning.end);
            }
            bounds.Expand(HALF_WIDTH);

            _lastFrameUsedLightningCount = _usedLightningCount;
            // When no slot was used this frame or last, the arrays are unchanged and the upload is
            // skipped.
            if (upperBound > 0) {
                // The mesh keeps its own copy of these arrays, so the edited buffers have to be
                // reassigned to take effect.
                mesh.colors32 = _colors32;
                mesh.uv = _uvs;
                mesh.vertices = _vertices;
                // Set after vertices, because assigning vertices recalculates the bounds.
                mesh.bounds = bounds;
            }
        }
    }
}
