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
        // The properties, kept with the material that owns them: a copy made by Instantiate
        // (a shallow clone) takes its own copy of them before its first change.
        sealed class Properties
        {
            public Material owner;
            public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            public readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
            public readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
            public readonly Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
            public readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

            public Properties CopyFor(Material newOwner)
            {
                var copy = new Properties { owner = newOwner };
                foreach (var p in floats) copy.floats[p.Key] = p.Value;
                foreach (var p in colors) copy.colors[p.Key] = p.Value;
                foreach (var p in textures) copy.textures[p.Key] = p.Value;
                foreach (var p in scales) copy.scales[p.Key] = p.Value;
                foreach (var p in offsets) copy.offsets[p.Key] = p.Value;
                return copy;
            }
        }

        Properties _properties;

        Properties Props
        {
            get
            {
                if (_properties.owner != (object)this)
                {
                    _properties = _properties.CopyFor(this);
                }
                return _properties;
            }
        }

        /// <summary>A blank material, as the placeholder for missing art.</summary>
        public Material() : this(new Shader { name = "Sprites/Default" })
        {
        }

        public Material(Shader shader)
        {
            _properties = new Properties { owner = this };
            this.shader = shader;
            name = "";
        }

        /// <summary>A copy of the material's shader and properties.</summary>
        public Material(Material source)
        {
            _properties = source._properties.CopyFor(this);
            shader = source.shader;
            name = source.name;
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
        public void SetFloat(int nameID, float value) { Props.floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { float v; return Props.floats.TryGetValue(nameID, out v) ? v : 0f; }

        public void SetInt(string name, int value) { SetFloat(name, value); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { Props.colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        // An unset colour reads white, as a fresh sprite material's tint does.
        public Color GetColor(int nameID) { Color v; return Props.colors.TryGetValue(nameID, out v) ? v : Color.white; }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { Props.textures[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { Texture v; return Props.textures.TryGetValue(nameID, out v) ? v : null; }

        public void SetTextureScale(string name, Vector2 value) { Props.scales[Shader.PropertyToID(name)] = value; }
        public void SetTextureOffset(string name, Vector2 value) { Props.offsets[Shader.PropertyToID(name)] = value; }
    }
}
