// Stand-in for Unity's native object model (Unity engine): component lifecycle, messages by reflection, Instantiate, Destroy and serialized-field placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Engine).Assembly;
        /// <summary>While a scene or a clone is being built, components wait here and come to life together.</summary>
        static List<Component> deferred;

        // ---------- messages ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(Inst).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[(t, name, args)] = m;
        }

        /// <summary>Calls name(arg) (or name() when there is no one-argument method); returns whether a receiver existed.</summary>
        internal static bool Send(object target, string name, object arg, bool withArg)
        {
            var m = withArg ? Find(target.GetType(), name, 1) : null;
            if (m != null && arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) m = null;
            var args = m != null ? new[] { arg } : new object[0];
            if (m == null) m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            Invoke(target, m, args);
            return true;
        }
        internal static object Call(object target, string name, object arg) =>
            Find(target.GetType(), name, arg == null ? 0 : 1) is MethodInfo m ? Invoke(target, m, arg == null ? new object[0] : new[] { arg }) : null;

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && (m.Name == "Start" || m.Name == "Awake" || m.Name == "OnEnable" || m.Name.StartsWith("OnTrigger") || m.Name.StartsWith("OnCollision")))
                    return mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }
        internal static void Message(Component c, string name) { if (c is MonoBehaviour) Send(c, name, null, false); }
        static void Guard(Action a) { try { a(); } catch (Exception ex) { Debug.LogException(ex); } }

        // ---------- lifecycle ----------
        internal static Component AddComponent(GameObject go, Type type, bool fill, int depth)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type); return null; }
            foreach (var rc in type.GetCustomAttributes<RequireComponent>(true))
                foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && r != typeof(Transform) && go.components.All(x => !r.IsInstanceOfType(x)) && Concrete(r) is Type k) AddComponent(go, k, fill, depth);
            if (WantsRect(type)) go.EnsureRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (fill) Fill(c, go, depth);
            if (deferred != null) { c.pending = true; deferred.Add(c); } else Awaken(c);
            return c;
        }

        /// <summary>UI components live on RectTransforms: RequireComponent(RectTransform), or a UI/TMPro/Canvas type in the class chain.</summary>
        static bool WantsRect(Type type)
        {
            for (var k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                if (k.GetCustomAttributes<RequireComponent>(false).Any(r => r.m_Type0 == typeof(RectTransform) || r.m_Type1 == typeof(RectTransform) || r.m_Type2 == typeof(RectTransform))) return true;
                if (k.Assembly == stubs && (k.Namespace == "UnityEngine.UI" || k.Namespace == "TMPro" || k.Name.StartsWith("Canvas"))) return true;
            }
            return false;
        }

        internal static void Awaken(Component c)
        {
            if (c.destroyed || c.awoken || c.pending || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Guard(c.EngineAwake);
            Message(c, "Awake");
            UpdateLive(c);
        }

        /// <summary>Brings live (OnEnable) or takes down (OnDisable) a component to match its enabled/active state.</summary>
        internal static void UpdateLive(Component c)
        {
            if (c.destroyed || !c.awoken) return;
            bool should = c.ShouldBeLive;
            if (should == c.live) return;
            c.live = should;
            if (should) { Guard(c.EngineOnEnable); Message(c, "OnEnable"); }
            else
            {
                Guard(c.EngineOnDisable); Message(c, "OnDisable");
                if (c is MonoBehaviour mb && !mb.gameObject.activeInHierarchy) Coroutines.Stop(mb, x => true);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var g in go.SelfAndDescendants().ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (nowActive && !c.awoken) Awaken(c); else UpdateLive(c);
                    // Deactivating the object stops its coroutines, even those of a behaviour that was already disabled.
                    if (!nowActive && c is MonoBehaviour mb) Coroutines.Stop(mb, x => true);
                }
        }

        internal static void BringToLife(IEnumerable<Component> list)
        {
            var l = list.ToArray();
            foreach (var c in l) c.pending = false;
            foreach (var c in l) Awaken(c);
        }

        // ---------- destroy ----------
        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            if (o is GameObject go)
            {
                var gos = go.SelfAndDescendants().ToArray();
                foreach (var g in gos) foreach (var c in g.components.ToArray()) if (c.live) { c.live = false; Guard(c.EngineOnDisable); Message(c, "OnDisable"); }
                foreach (var g in gos)
                {
                    foreach (var c in g.components.ToArray()) KillComponent(c);
                    g.destroyed = true;
                    all.Remove(g);
                }
                go.transform.RemoveFromParent();
            }
            else if (o is Transform t) { Debug.LogError("Destroying the transform component is not permitted."); }
            else if (o is Component c)
            {
                if (c.live) { c.live = false; Guard(c.EngineOnDisable); Message(c, "OnDisable"); }
                KillComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                if (o is ScriptableObject) { Send(o, "OnDisable", null, false); Send(o, "OnDestroy", null, false); }
                o.destroyed = true;
                assets.Remove(o);
            }
        }
        static void KillComponent(Component c)
        {
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null); }
            if (c.awoken) { Guard(c.EngineOnDestroy); Message(c, "OnDestroy"); }
            c.destroyed = true;
        }

        // ---------- find ----------
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return all.Where(g => includeInactive || g.activeInHierarchy).ToArray();
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                var found = all.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components)
                    .Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>();
                if (!type.IsInterface) return found.ToArray();
                return found.Concat(assets.Where(type.IsInstanceOfType)).ToArray();
            }
            return assets.Where(a => type.IsInstanceOfType(a) && !a.destroyed).ToArray();
        }
        internal static int RootIndex(Transform t) => all.Where(g => g.transform.parent == null && g.sceneData == t.gameObject.sceneData).Select(g => g.transform).ToList().IndexOf(t);

        /// <summary>A ScriptableObject whose serialized fields hold serializer defaults; with refs, asset and object references get blanks too (a missing asset).</summary>
        internal static ScriptableObject CreateScriptable(Type type, bool refs, int depth = 1)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            assets.Add(so);
            FillObject(so, null, depth, new HashSet<object>(), refs);
            Send(so, "Awake", null, false);
            Send(so, "OnEnable", null, false);
            return so;
        }

        // ---------- serialized fields ----------
        /// <summary>Fields Unity would serialize on a src type: public or [SerializeField], not static/const/readonly/[NonSerialized]; of a stand-in type, its [SerializeField] component references.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type t, bool stubsToo)
        {
            for (var k = t; k != null && k != typeof(object); k = k.BaseType)
            {
                if (k == typeof(MonoBehaviour) || k == typeof(Behaviour) || k == typeof(Component) || k == typeof(Object) || k == typeof(ScriptableObject)) yield break;
                if (k.Assembly == stubs && !stubsToo)
                {
                    // An engine component's own [SerializeField] reference to another part of its scene (a canvas's camera) is scene data too.
                    foreach (var f in k.GetFields(Inst)) if (f.IsDefined(typeof(SerializeField), true) && typeof(Component).IsAssignableFrom(f.FieldType)) yield return f;
                    continue;
                }
                foreach (var f in k.GetFields(Inst))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || IsDelegates(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true) || k.Assembly == stubs) yield return f;
                }
            }
        }

        /// <summary>Plain data Unity serializes: [Serializable] classes, and the stand-ins' own data classes (UnityEvent, AnimationCurve ...).</summary>
        static bool IsPlainSerializable(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition
            && !(t.Namespace ?? "").StartsWith("System")
            && (t.IsDefined(typeof(SerializableAttribute), false) || (t.Assembly == stubs && t.IsPublic && t.GetConstructor(Type.EmptyTypes) != null));
        static bool IsDelegates(Type t) => typeof(Delegate).IsAssignableFrom(t) || (t.IsArray && IsDelegates(t.GetElementType())) || (t.IsGenericType && t.GetGenericArguments().Any(typeof(Delegate).IsAssignableFrom));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ArtElement(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            return e != null && (e == typeof(Sprite) || (IsPlainSerializable(e) && SerializedFields(e, false).Any(x => x.FieldType == typeof(Sprite)))) ? e : null;
        }
        internal static bool CanPlaceholder(Type t) => typeof(Component).IsAssignableFrom(t) && Concrete(t) != null && t != typeof(RectTransform);

        static readonly Dictionary<Type, List<Type>> concreteKinds = new Dictionary<Type, List<Type>>();
        /// <summary>The blank part of a declared kind that cannot be added itself (abstract): of its concrete kinds in its own assembly,
        /// the one whose name (less what it shares with the declared kind's name) begins one of the given names, as a pool
        /// "bombPool" holds bombs; else the nearest kind, by name.</summary>
        internal static Type Concrete(Type t, params string[] names)
        {
            if (!t.IsAbstract) return t;
            if (!concreteKinds.TryGetValue(t, out var kinds))
                concreteKinds[t] = kinds = t.Assembly.GetTypes().Where(k => t.IsAssignableFrom(k) && !k.IsAbstract && !k.IsGenericTypeDefinition && !k.IsNested)
                    .OrderBy(k => { int d = 0; for (var b = k; b != t; b = b.BaseType) d++; return d; }).ThenBy(k => k.Name, StringComparer.Ordinal).ToList();
            string Own(Type k) { int n = 0; while (n < k.Name.Length && n < t.Name.Length && k.Name[k.Name.Length - 1 - n] == t.Name[t.Name.Length - 1 - n]) n++; return k.Name.Substring(0, k.Name.Length - n); }
            return kinds.Where(k => Own(k).Length > 0 && names.Any(n => n != null && n.StartsWith(Own(k), StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(k => Own(k).Length).FirstOrDefault() ?? kinds.FirstOrDefault();
        }

        const int MaxDepth = 7;
        static void Fill(Component c, GameObject owner, int depth) => FillObject(c, owner, depth, new HashSet<object>(), true);

        /// <summary>Gives null serialized fields the blank values Unity's scene/prefab data would have held.</summary>
        static void FillObject(object target, GameObject owner, int depth, HashSet<object> seen, bool refs)
        {
            if (!seen.Add(target)) return;
            foreach (var f in SerializedFields(target.GetType(), false))
            {
                var t = f.FieldType;
                // Art lists (animation frames, colour sets, visual variants: sprites, or plain entries holding a sprite) hold one
                // blank element, as missing art does.
                if (refs && ArtElement(t) is Type art && ((f.GetValue(target) as System.Collections.IList)?.Count ?? 0) == 0)
                {
                    var one = art == typeof(Sprite) ? new Sprite { name = f.Name } : Blank(art, f.Name, owner, target as Component, depth, seen, refs);
                    if (t.IsArray) { var a = Array.CreateInstance(art, 1); a.SetValue(one, 0); f.SetValue(target, a); }
                    else { var l = (System.Collections.IList)(f.GetValue(target) ?? Activator.CreateInstance(t)); l.Add(one); f.SetValue(target, l); }
                    continue;
                }
                // An object reference hidden from the inspector cannot be set in the editor: the code sets it.
                if (typeof(Object).IsAssignableFrom(t) && f.IsDefined(typeof(HideInInspector), true)) continue;
                if (t.IsValueType || f.GetValue(target) != null) { if (!t.IsValueType && IsPlainSerializable(t) && depth < 8) FillObject(f.GetValue(target), owner, depth + 1, seen, refs); continue; }
                object v = null;
                try { v = Blank(t, f.Name, owner, target as Component, depth, seen, refs); }
                catch (Exception ex) { Debug.LogWarning("Placeholder for " + target.GetType().Name + "." + f.Name + " failed: " + ex.Message); }
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Blank(Type t, string fieldName, GameObject owner, Component self, int depth, HashSet<object> seen, bool refs)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (IsList(t)) return Activator.CreateInstance(t);
            if (IsPlainSerializable(t))
            {
                if (depth >= 8) return null;
                var o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                FillObject(o, owner, depth + 1, seen, refs);
                return o;
            }
            if (!refs) return null;
            if (t == typeof(GameObject))
            {
                if (owner == null || depth >= MaxDepth) return null;
                return (IsPrefab(fieldName) ? Asset(fieldName) : Placeholder(fieldName, owner)).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (owner == null) return null;
                // A game type already on this object or an ancestor is reused (it ends A->B->A chains); engine types
                // (Transform, renderers, UI ...) get a child of their own, as such fields mostly name a part of the prefab.
                // A body and its joints belong on the object they move, as Unity requires; the colliders of the
                // prefab's parts (children) then attach to that body. A prefab is an asset apart from the scene: it gets
                // a placeholder of its own, never this object or an ancestor (whose clone would copy every earlier clone).
                bool prefab = IsPrefab(fieldName);
                // A declared kind that cannot be added itself (abstract) gets a blank concrete part of that kind.
                var kind = Concrete(t, fieldName, owner.name);
                if (!prefab)
                {
                    if (typeof(Joint2D).IsAssignableFrom(t) && !t.IsAbstract) return owner.components.FirstOrDefault(t.IsInstanceOfType) ?? AddComponent(owner, t, true, depth + 1);
                    if (t.Assembly != stubs || t == typeof(Rigidbody2D))
                        foreach (var g in owner.SelfAndAncestors())
                        {
                            var found = g.components.FirstOrDefault(x => t.IsInstanceOfType(x) && x != self);
                            if (found != null) return found;
                        }
                    // A scene's objects look through its one camera: the first Camera reference in a scene makes it, the others name it.
                    if (t == typeof(Camera) && owner.transform.root.gameObject.SelfAndDescendants().SelectMany(g => g.components).FirstOrDefault(x => x is Camera) is Component camera) return camera;
                    // A reference of an abstract game type names the concrete part its scene holds (a root the host's scene table lists).
                    if (t.IsAbstract && t.Assembly != stubs && all.Where(g => g.sceneData == owner.sceneData).SelectMany(g => g.components).FirstOrDefault(x => t.IsInstanceOfType(x) && x != self) is Component part) return part;
                }
                if (depth >= MaxDepth || kind == null) return null;
                if (!prefab && t == typeof(Rigidbody2D)) return AddComponent(owner, t, true, depth + 1);
                // One physical object: a component that moves a body (it has a Rigidbody2D field) or has collision
                // shapes has its collision shapes and the other game components moving that body beside it, as
                // their layer, tag and GetComponent between them need.
                if (!prefab && self != null && BodyPart(self.GetType()) && (typeof(Collider2D).IsAssignableFrom(t) || (t.Assembly != stubs && MovesBody(t))))
                    return AddComponent(owner, kind, true, depth + 1);
                var child = prefab ? Asset(fieldName) : Placeholder(fieldName, owner);
                if (t == typeof(Transform) || t == typeof(RectTransform)) return child.transform;
                // A prefab's tag names what it is: the placeholder for an XBehaviour is tagged X.
                if (kind.Assembly != stubs && kind.Name.EndsWith("Behaviour") && kind.Name.Length > "Behaviour".Length) child.gameObject.tag = kind.Name.Substring(0, kind.Name.Length - "Behaviour".Length);
                var made = AddComponent(child.gameObject, kind, true, depth + 1);
                // A prefab's parts stay outside every scene with it.
                if (prefab) foreach (var g in child.gameObject.SelfAndDescendants()) { all.Remove(g); g.sceneData = null; }
                return made;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (t.IsAbstract || depth >= MaxDepth + 3) return null; // makes no GameObjects: a deeper limit
                // The project's asset of that type: its data is Resources/<type name>.json where the stand-in data gives one.
                var so = CreateScriptable(t, true, depth + 1);
                Resources.ReadJson(so, t.Name);
                return so;
            }
            if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var a = (Object)Activator.CreateInstance(t);
                a.name = fieldName;
                return a;
            }
            return null;
        }

        static bool IsPrefab(string fieldName) => fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
        static bool MovesBody(Type t) => SerializedFields(t, false).Any(f => f.FieldType == typeof(Rigidbody2D));
        static bool BodyPart(Type t) => SerializedFields(t, false).Any(f => f.FieldType == typeof(Rigidbody2D) || typeof(Collider2D).IsAssignableFrom(f.FieldType));

        /// <summary>A blank child standing in for missing prefab/scene content; a RectTransform so UI code finds one too.</summary>
        static Transform Placeholder(string name, GameObject owner)
        {
            var g = new GameObject(name, true) { isPlaceholder = true };
            g.transform.SetParent(owner.transform, false);
            return g.transform;
        }

        /// <summary>A blank prefab: an asset outside every scene (never awake, no physics); Instantiate makes live copies.</summary>
        static Transform Asset(string name)
        {
            var g = new GameObject(name, true) { isPlaceholder = true };
            all.Remove(g); g.sceneData = null;
            return g.transform;
        }

        // ---------- instantiate ----------
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneTree(g, parent, worldStays, pos, rot);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                CloneTree(c.gameObject, parent, worldStays, pos, rot, map);
                return (Object)map[c];
            }
            Object copy;
            if (original is ScriptableObject so)
            {
                copy = (Object)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                assets.Add(copy);
                Send(copy, "Awake", null, false); Send(copy, "OnEnable", null, false);
            }
            else { copy = original.ShallowClone(); assets.Add(copy); }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>();
            var outer = deferred; var mine = deferred = new List<Component>();
            var pairs = new List<(Component, Component)>();
            GameObject root;
            try
            {
                root = Build(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
                var rt = root.transform;
                if (pos.HasValue)
                {
                    if (parent != null) rt.SetParent(parent, false);
                    rt.position = pos.Value; rt.rotation = rot.Value;
                }
                else if (parent != null) rt.SetParent(parent, worldStays);
            }
            finally { deferred = outer; }
            BringToLife(mine);
            return root;
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
            if (!src.activeSelf) d.SetActive(false);
            map[src] = d; map[src.transform] = d.transform;
            pairs.Add((src.transform, d.transform));
            d.transform.localPosition = src.transform.localPosition;
            d.transform.localRotation = src.transform.localRotation;
            d.transform.localScale = src.transform.localScale;
            if (parent != null) d.transform.SetParent(parent, false);
            foreach (var c in src.components.Skip(1).Where(x => !x.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = d; d.components.Add(n);
                if (c is Behaviour b && !b.enabled) ((Behaviour)n).enabled = false;
                n.pending = true; deferred.Add(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var ch in src.transform.children.ToArray()) Build(ch.gameObject, d.transform, map, pairs);
            return d;
        }

        /// <summary>Copies what Unity serializes; stand-in components copy their data fields (not engine objects such as physics bodies).</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            IEnumerable<FieldInfo> fields = src is Transform ? RectFields(src) : SerializedFields(src.GetType(), true);
            foreach (var f in fields)
            {
                var v = f.GetValue(src);
                if (f.DeclaringType.Assembly == stubs && v != null && !f.FieldType.IsValueType && !IsCopyable(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(v, map, 0));
            }
        }
        static IEnumerable<FieldInfo> RectFields(object t) => t is RectTransform ? typeof(RectTransform).GetFields(Inst) : Enumerable.Empty<FieldInfo>();
        static bool IsCopyable(Type t) => t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t)
            || (t.IsArray && IsCopyable(t.GetElementType()) || t.IsArray && t.GetElementType().IsValueType) || (IsList(t) && (IsCopyable(t.GetGenericArguments()[0]) || t.GetGenericArguments()[0].IsValueType));

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            var t = v.GetType();
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (IsPlainSerializable(t))
            {
                var r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in SerializedFields(t, true)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        // ---------- scenes ----------
        /// <summary>Builds one root GameObject per type holding that component (fields filled); the caller brings them to life.</summary>
        internal static List<Component> BuildRoots(IEnumerable<Type> types)
        {
            var outer = deferred; var mine = deferred = new List<Component>();
            try
            {
                foreach (var t in types)
                {
                    // Scene data is missing: a RectTransform serves UI and world roots alike, and the root answers for its missing components.
                    var g = new GameObject(t.Name, true) { isPlaceholder = true };
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(g, t, true, 0);
                }
            }
            finally { deferred = outer; }
            return mine;
        }

        internal static void ResetAll()
        {
            foreach (var g in all.Where(x => x.transform.parent == null).ToArray()) Guard(() => DestroyNow(g));
            foreach (var a in assets.ToArray()) a.destroyed = true;
            all.Clear(); assets.Clear(); deferred = null;
        }
    }
}
