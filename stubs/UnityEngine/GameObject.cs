// Stand-in for UnityEngine.GameObject (Unity engine): components, hierarchy activation, tags, layers, find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool isPlaceholder;
        bool activeSelfValue = true;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.gameObject = tr.go = this;
            this.components.Add(tr);
            sceneData = SceneManager.TargetScene;
            Engine.all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public Scene scene => new Scene(sceneData);
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which accepts only 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any non-empty string is kept as the tag, and null or empty becomes "Untagged". Unity
        /// throws for a tag that is not defined in its tag list, so code that sets arbitrary tags
        /// works here but would fail in Unity.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
        public bool CompareTag(string t) => tagValue == t;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && sceneData != null && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            var was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        /// <summary>Gives the GameObject a RectTransform in place of its Transform (as Unity does when a UI component is added).</summary>
        internal RectTransform EnsureRect()
        {
            if (components[0] is RectTransform r) return r;
            r = new RectTransform { go = this };
            transform.HandOver(r);
            components[0] = r;
            return r;
        }

        internal void MoveToScene(SceneData s)
        {
            sceneData = s;
            foreach (Transform c in transform) c.gameObject.MoveToScene(s);
        }

        public Component AddComponent(Type type) => Engine.AddComponent(this, type, true, 0);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (isPlaceholder && type == typeof(RectTransform)) return EnsureRect();
            if (isPlaceholder && Engine.CanPlaceholder(type)) return AddComponent(Engine.Concrete(type));
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && !IsAlive(o)); }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponent(type); return component != null; }
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public void GetComponents(Type type, List<Component> results) { results.Clear(); results.AddRange(GetComponents(type)); }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in transform.children.ToArray()) foreach (var g in c.gameObject.SelfAndDescendants()) yield return g;
        }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = GetComponentsInChildren(type, includeInactive).FirstOrDefault();
            if (found == null && isPlaceholder && Engine.CanPlaceholder(type)) return AddComponent(Engine.Concrete(type));
            return found;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        internal IEnumerable<GameObject> SelfAndAncestors() { for (var t = transform; t != null; t = t.parent) yield return t.gameObject; }
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive) => GetComponentsInParent(type, includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) =>
            SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Engine.all.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]).ToArray())
                {
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null or an empty array in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                if (!c.destroyed) any |= Engine.Send(c, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored and no error is logged when nothing receives the
        /// message, unlike Unity, which logs an error under RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var g in SelfAndAncestors().ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        /// <summary>
        /// As in SendMessageUpwards, options is ignored here and a message with no receiver logs
        /// nothing, while Unity reports it under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (var g in SelfAndDescendants().Where(g => g.activeInHierarchy).ToArray()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Calls name(arg) or name() on every enabled MonoBehaviour of the GameObject (physics and other stand-ins raise messages with it).</summary>
        internal static void SendEngineMessage(GameObject go, string name, object arg)
        {
            if (!IsAlive(go)) return;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
                if (!c.destroyed && c.enabled && go.activeInHierarchy) Engine.Send(c, name, arg, true);
        }
    }

}
