// Stand-in for UnityEngine.Resources, TextAsset and ResourceRequest (Unity engine): text assets (and ScriptableObjects as JSON) from the Resources folder beside the running assembly; blank placeholders for other asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data, HasBom ? 3 : 0, data.Length - (HasBom ? 3 : 0));
        bool HasBom => data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
        public byte[] bytes => data;
        public long dataSize => data.Length;
        public override string ToString() => text;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Folder of Resources files: Resources beside the running assembly.</summary>
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            // When Object is asked for, a found file always becomes a TextAsset, whatever it
            // holds. Unity would return the asset in its own type.
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                var f = FindFile(path);
                if (f == null) return null;
                return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            }
            // Any other type gives a fresh blank object even when no file exists, where Unity
            // returns null for a missing asset.
            var asset = Blank(systemTypeInstance, Path.GetFileName(path));
            if (asset is ScriptableObject so) ReadJson(so, path);
            return asset;
        }

        /// <summary>A ScriptableObject asset may be given as a JSON file of its serialized fields (Unity keeps it as an .asset).</summary>
        internal static void ReadJson(ScriptableObject asset, string path)
        {
            var json = FindFile(path);
            if (json != null) JsonUtility.FromJsonOverwrite(File.ReadAllText(json), asset);
        }

        /// <summary>Missing art is a blank placeholder: a fresh instance of the asked-for asset type.</summary>
        static Object Blank(Type t, string name)
        {
            Object o;
            if (t == typeof(GameObject)) o = AssetObject(name);
            else if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) o = Engine.CreateScriptable(t, true);
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                o = AssetObject(name).AddComponent(t);
            }
            else if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(t);
            else return null;
            o.name = name;
            return o;
        }

        /// <summary>A prefab-like GameObject outside every scene (never awake); Instantiate makes live copies.</summary>
        static GameObject AssetObject(string name)
        {
            var g = new GameObject(name, true) { isPlaceholder = true };
            Engine.all.Remove(g); g.sceneData = null;
            return g;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            // Types other than TextAsset and Object give an empty array here, while Unity would
            // load the matching assets.
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return (Object[])Array.CreateInstance(systemTypeInstance, 0);
            var dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return (Object[])Array.CreateInstance(systemTypeInstance, 0);
            var list = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .Select(f => new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToList();
            var arr = (Object[])Array.CreateInstance(systemTypeInstance, list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset loads at once and the request completes before it is returned. Unity
            // finishes the request on a later frame.
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
