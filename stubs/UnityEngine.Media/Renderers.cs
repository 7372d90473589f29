// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, LineRenderer, TrailRenderer and Rendering.SortingGroup (Unity engine): what would be drawn, kept as data; bounds are real.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _sharedMaterial;
        // A clone shares the material reference but not its ownership, as in Unity.
        [NonSerialized] bool _ownsMaterial;
        string _sortingLayerName = "Default";

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { return _sortingLayerName; }
            set { _sortingLayerName = value ?? "Default"; }
        }

        /// <summary>The project's layer table is not present: a layer's id is handed out the first time its name is seen (Default is 0).</summary>
        public int sortingLayerID
        {
            get { return SortingLayerId(_sortingLayerName); }
            set
            {
                foreach (var pair in SortingLayerIds)
                {
                    if (pair.Value == value)
                    {
                        _sortingLayerName = pair.Key;
                        return;
                    }
                }
                _sortingLayerName = "Default";
            }
        }

        static readonly System.Collections.Generic.Dictionary<string, int> SortingLayerIds = new System.Collections.Generic.Dictionary<string, int> { { "Default", 0 } };

        static int SortingLayerId(string name)
        {
            lock (SortingLayerIds)
            {
                int id;
                if (!SortingLayerIds.TryGetValue(name, out id))
                {
                    id = SortingLayerIds.Count;
                    SortingLayerIds[name] = id;
                }
                return id;
            }
        }

        /// <summary>The shared material; a blank one if none was given.</summary>
        public Material sharedMaterial
        {
            get { return _sharedMaterial ?? (_sharedMaterial = new Material()); }
            set { _sharedMaterial = value; _ownsMaterial = false; }
        }

        /// <summary>This renderer's own material: the first read copies the shared one, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!_ownsMaterial)
                {
                    _sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    _ownsMaterial = true;
                }
                return _sharedMaterial;
            }
            set { _sharedMaterial = value; _ownsMaterial = true; }
        }

        /// <summary>Nothing is culled here: an enabled renderer on an active object counts as seen.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        /// <summary>The drawn area in the renderer's own space; the world bounds are computed from it.</summary>
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        /// <summary>The axis-aligned world box around the local bounds, through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds;
                var min = local.min;
                var max = local.max;
                var worldMin = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                var worldMax = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
                for (var i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                    var world = transform.TransformPoint(corner);
                    worldMin = Vector3.Min(worldMin, world);
                    worldMax = Vector3.Max(worldMax, world);
                }
                return new Bounds((worldMin + worldMax) * 0.5f, worldMax - worldMin);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : base.LocalBounds;
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : base.LocalBounds;
            }
        }
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        [NonSerialized] bool _ownsMesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; _ownsMesh = false; }
        }

        /// <summary>This filter's own mesh: the first read copies the shared one (or makes an empty one).</summary>
        public Mesh mesh
        {
            get
            {
                if (!_ownsMesh)
                {
                    _mesh = _mesh != null ? new Mesh(_mesh) : new Mesh();
                    _ownsMesh = true;
                }
                return _mesh;
            }
            set { _mesh = value; _ownsMesh = true; }
        }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];

        public Mesh()
        {
            name = "";
        }

        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            _vertices = (Vector3[])source._vertices.Clone();
            triangles = (int[])source.triangles.Clone();
            uv = (Vector2[])source.uv.Clone();
            uv2 = (Vector2[])source.uv2.Clone();
            colors = (Color[])source.colors.Clone();
            bounds = source.bounds;
        }

        /// <summary>Setting the vertices also recalculates the bounds, as Unity does.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); }
        }

        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];

        /// <summary>The vertex colours as bytes (the same data as colors).</summary>
        public Color32[] colors32
        {
            get { return Array.ConvertAll(colors, c => (Color32)c); }
            set { colors = Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
        }

        /// <summary>Sets UV channel 0 (uv) or 1 (uv2) from the x and y of the vectors; other channels are not kept.</summary>
        public void SetUVs(int channel, List<Vector4> uvs)
        {
            var flat = uvs.ConvertAll(v => new Vector2(v.x, v.y)).ToArray();
            if (channel == 0)
            {
                uv = flat;
            }
            else if (channel == 1)
            {
                uv2 = flat;
            }
        }

        /// <summary>A hint for frequent updates; nothing to do here.</summary>
        public void MarkDynamic()
        {
        }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var min = _vertices[0];
            var max = _vertices[0];
            foreach (var v in _vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, Math.Max(0, value)); }
        }

        /// <summary>Sets the first positionCount points (as Unity does, extra points are ignored).</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }
    }

    public class TrailRenderer : Renderer
    {
    }
}
