// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes built from a scene table the host registers; loads and unloads on the player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal string name;
        internal int buildIndex = -1;
        internal bool loaded;
        internal IEnumerable<GameObject> Roots => Engine.all.Where(g => g.sceneData == this && g.transform.parent == null);
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        internal SceneData Data => data;
        public int handle => data?.handle ?? 0;
        public string name { get { return data?.name; } set { if (data != null) data.name = value; } }
        /// <summary>
        /// The path is built from the scene name under one fixed folder rather than read from an
        /// asset, so the same name always gives the same path. Unity reports the scene file's real
        /// location.
        /// </summary>
        public string path => data == null ? "" : "Assets/Scenes/" + data.name + ".unity";
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
        /// <summary>
        /// Roots are returned even for a scene that is not loaded. That is usually none, because
        /// Unload destroys them. Unity throws an ArgumentException when asked for the roots of an
        /// unloaded scene.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.Roots.ToArray();
        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene o) => data == o.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
        public override string ToString() => name ?? "(invalid scene)";
    }

    public static class SceneManager
    {
        static readonly List<(string name, Type[] roots)> table = new List<(string, Type[])>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Action> pending = new List<Action>();
        static SceneData active, dontDestroy, loading;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Registers (or replaces) a scene: loading it creates one root GameObject per type, named after the type, holding that component.</summary>
        public static void RegisterScene(string name, params Type[] rootComponentTypes)
        {
            var i = table.FindIndex(e => e.name == name);
            if (i >= 0) table[i] = (name, rootComponentTypes); else table.Add((name, rootComponentTypes));
        }

        /// <summary>The scene new GameObjects go to: the one being loaded, else the active one.</summary>
        internal static SceneData TargetScene => loading ?? Active;
        /// <summary>The active scene; an untitled one exists from the start, as in Unity.</summary>
        static SceneData Active
        {
            get
            {
                if (active == null) { active = new SceneData { name = "Untitled", loaded = true }; loaded.Add(active); }
                return active;
            }
        }
        internal static SceneData DontDestroyScene => dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", loaded = true });

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => table.Count;
        public static Scene GetActiveScene() => new Scene(Active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.Data == dontDestroy) return false;
            var old = active; active = scene.Data;
            if (old != active) activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name || s.name == System.IO.Path.GetFileNameWithoutExtension(name ?? "")));
        public static Scene GetSceneByBuildIndex(int index) => new Scene(loaded.FirstOrDefault(s => s.buildIndex == index));
        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < table.Count ? table[buildIndex].name : null;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            pending.Add(() => Load(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            var op = new AsyncOperation();
            Action step = null;
            step = () =>
            {
                if (!op.allowSceneActivation) { op.progress = 0.9f; pending.Add(step); return; }
                Load(sceneName, mode);
                op.Complete();
            };
            pending.Add(step);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            // Nothing stops this from unloading the only loaded scene. Unload then sets active to
            // null, and the next read of Active creates a fresh "Untitled" scene. Unity refuses to
            // unload the last loaded scene.
            pending.Add(() => { Unload(scene.Data); op.Complete(); });
            return op;
        }

        static bool Known(string name)
        {
            if (name != null && table.Any(e => e.name == name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        /// <summary>Runs the loads and unloads asked for since the last frame (the player loop calls it at the start of each frame).</summary>
        internal static void ProcessPending()
        {
            var now = pending.ToArray(); pending.Clear();
            foreach (var a in now) a();
        }

        static void Load(string name, LoadSceneMode mode)
        {
            var entry = table.First(e => e.name == name);
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            var data = new SceneData { name = name, buildIndex = table.IndexOf(entry) };
            loaded.Add(data);
            var prevActive = active;
            if (mode == LoadSceneMode.Single || active == null) active = data;
            data.loaded = true;
            // Only the roots are built inside the loading scene; GameObjects made during Awake go to the active scene, as in Unity.
            loading = data;
            List<Component> born;
            try { born = Engine.BuildRoots(entry.roots); }
            finally { loading = null; }
            Engine.BringToLife(born);
            if (mode == LoadSceneMode.Single) Time.LevelLoaded();
            if (prevActive != active) activeSceneChanged?.Invoke(new Scene(prevActive), new Scene(active));
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        static void Unload(SceneData s)
        {
            if (!loaded.Contains(s)) return;
            foreach (var g in s.Roots.ToArray()) Engine.DestroyNow(g);
            s.loaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(s));
        }

        /// <summary>Forgets loaded scenes and their listeners (the scene table stays registered).</summary>
        internal static void ResetScenes()
        {
            loaded.Clear(); pending.Clear(); active = null; dontDestroy = null; loading = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
