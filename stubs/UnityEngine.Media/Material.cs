// Stand-in for UnityEngine.Material and Shader (Unity engine): a named bag of shader properties; nothing is shaded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public Shader()
        {
        }

        /// <summary>No shader files exist here: every name gives a shader of that name.</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        /// <summary>One id per property name, stable for the run.</summary>
        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                int id;
                if (!_ids.TryGetValue(name, out id))
                {
                    id = _ids.Count + 1;
                    _ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector2> _scales = new Dictionary<int, Vector2>();
        readonly Dictionary<int, Vector2> _offsets = new Dictionary<int, Vector2>();

        /// <summary>A blank material, as the placeholder for missing art.</summary>
        public Material() : this(new Shader { name = "Sprites/Default" })
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        /// <summary>A copy of the material's shader and properties.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source._floats) _floats[p.Key] = p.Value;
            foreach (var p in source._colors) _colors[p.Key] = p.Value;
            foreach (var p in source._textures) _textures[p.Key] = p.Value;
            foreach (var p in source._scales) _scales[p.Key] = p.Value;
            foreach (var p in source._offsets) _offsets[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { float v; return _floats.TryGetValue(nameID, out v) ? v : 0f; }

        public void SetInt(string name, int value) { SetFloat(name, value); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { _colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        // An unset colour reads white, as a fresh sprite material's tint does.
        public Color GetColor(int nameID) { Color v; return _colors.TryGetValue(nameID, out v) ? v : Color.white; }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { _textures[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { Texture v; return _textures.TryGetValue(nameID, out v) ? v : null; }

        public void SetTextureScale(string name, Vector2 value) { _scales[Shader.PropertyToID(name)] = value; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[Shader.PropertyToID(name)] = value; }
    }
}
