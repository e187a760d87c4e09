// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform, MonoBehaviour).
// A real hierarchy: names, active flags, parents, ordered children, components, Find by name and path, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value ?? ""; }
        public HideFlags hideFlags { get; set; }

        // Unity's "fake null": a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = a, lb = b;
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                var copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                copy.transform.Attach(null, -1);
                foreach (var o in map.Values) if (o is Component c) Remap(c, map);
                PlayerLoop.SyncTree(copy);
                return map[original];
            }
            // A plain Object is copied member by member here, so its reference fields are shared
            // with the original; Unity copies the serialized data instead.
            var clone = (Object)original.MemberwiseClone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, null) { activeSelfField = src.activeSelfField, layer = src.layer, hideFlags = src.hideFlags, placeholder = src.placeholder, prefab = src.prefab };
            map[src] = go;
            foreach (var comp in src.components)
            {
                var c = (Component)comp.MemberwiseClone();
                c.gameObject = go;
                if (c is Transform t) { t.children = new List<Transform>(); t.parentField = null; go.transform = t; }
                go.components.Add(c);
                map[comp] = c;
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.Attach(go.transform, -1);
            return go;
        }

        // Point copied references into the new hierarchy; runtime event listeners are not copied (as in Unity).
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields holding an Object of the copied tree, or a UnityEvent, are
                    // replaced; a List, array or other class field copied by MemberwiseClone still
                    // refers to the original's instance, while Unity's Instantiate copies
                    // serialized collections.
                    if (f.FieldType.IsValueType) continue;
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(v.GetType()));
                }
            if (c is MonoBehaviour mb) { mb.ResetRequests(); MonoBehaviour.live.Add(mb); }
        }

        /// <summary>
        /// Destruction takes effect at once here, while Unity's Destroy waits until the end of the
        /// current frame; destroying a Transform does nothing here, where Unity logs an error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) { go.transform.Detach(); go.MarkDestroyed(); }
            else if (obj is Component c && c is not Transform) { c.gameObject.components.Remove(c); c.MarkDestroyed(); }
            else if (obj is not Component) obj.destroyed = true;
        }
        /// <summary>
        /// Destroys at once, just as Destroy does here, so the two calls behave alike in this stub.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Destroy(obj);
        // Roots kept across scene loads (Unity moves them to its DontDestroyOnLoad scene).
        internal static readonly HashSet<GameObject> persistent = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever object is given; Unity applies DontDestroyOnLoad only to
            // root GameObjects or their components and warns for any other.
            if (go) persistent.Add(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in Transform.roots.ToArray())
                foreach (var c in root.gameObject.All<T>()) return c;
            return null;
        }

        internal virtual void MarkDestroyed() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool placeholder; // an asset loaded by name: gives the children and UnityEngine components asked for
        internal bool prefab; // the root of such an asset (or of a copy)
        public Transform transform { get; internal set; }
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null)
        {
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Transform.roots.Add(transform);
        }
        internal GameObject(string name, object _) { this.name = name; }
        // A placeholder of the art; it has its RectTransform from the start, as UI art does (a later swap would leave stale Transforms).
        internal static GameObject Placeholder(string name)
        {
            var go = new GameObject(name) { placeholder = true };
            go.SwapTransform(typeof(RectTransform));
            return go;
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelfField = value; PlayerLoop.SyncTree(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform.GetType() == componentType ? transform : SwapTransform(componentType);
            if (NeedsRectTransform(componentType) && transform is not RectTransform) SwapTransform(typeof(RectTransform));
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) { MonoBehaviour.live.Add(mb); PlayerLoop.Sync(mb); }
            return c;
        }

        // UI components require a RectTransform, as [RequireComponent] makes Unity add one.
        static bool NeedsRectTransform(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas) || t == typeof(CanvasGroup)) return true;
            return false;
        }

        Transform SwapTransform(Type type)
        {
            var old = transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = this;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.children = old.children;
            foreach (var ch in t.children) ch.parentField = t;
            t.parentField = old.parentField;
            var siblings = old.parentField?.children ?? Transform.roots;
            siblings[siblings.IndexOf(old)] = t;
            components[components.IndexOf(old)] = t;
            old.destroyed = true;
            return transform = t;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// On a placeholder, a missing engine component is added and returned, while Unity's
        /// GetComponent never adds a component and gives null.
        /// </summary>
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType) ??
            (placeholder && type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? Art(AddComponent(type)) : null);
        // A renderer of the art draws with a material, its shader and its texture.
        Component Art(Component c)
        {
            if (c is Renderer r) r.material = new Material { name = name, shader = Shader.Find("Standard"), mainTexture = new Texture2D { name = name } };
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var ch in transform.children)
            {
                c = ch.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal List<T> All<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = All<T>();
            // A prefab of the art has labels that the code collects without naming them (the paytable card's value, jackpot, count).
            if (list.Count == 0 && prefab && typeof(T) == typeof(UI.Text))
                for (int i = 0; i < 3; i++) list.Add(transform.Find("Text" + (i > 0 ? " (" + i + ")" : "")).gameObject.GetComponent<T>());
            return list.ToArray();
        }
        void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components) if (c is T t) list.Add(t);
            foreach (var ch in transform.children) ch.gameObject.Collect(list);
        }

        // By name or "a/b/c" path among active objects; a leading '/' means a root object.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            bool rootOnly = parts[0].Length == 0;
            if (rootOnly) parts = parts.Skip(1).ToArray();
            string rest = string.Join("/", parts.Skip(1));
            foreach (var t in Transform.roots.ToArray())
            {
                var hit = FindIn(t, parts[0], rest, rootOnly);
                if (hit != null) return hit.gameObject;
            }
            // In a scene from an asset bundle, a root that no object in it has the name of is a placeholder of the scene's art.
            if (!SceneManagement.SceneManager.placeholder || Transform.roots.ToArray().Any(t => FindIn(t, parts[0], "", false) != null)) return null;
            var go = Placeholder(parts[0]);
            return rest.Length == 0 ? go : go.transform.Find(rest).gameObject;
        }
        static Transform FindIn(Transform t, string first, string rest, bool rootOnly)
        {
            if (!t.gameObject.activeSelf) return null;
            if (t.Named(first))
            {
                var hit = rest.Length == 0 ? t : t.Find(rest);
                if (hit != null && hit.gameObject.activeInHierarchy) return hit;
            }
            if (rootOnly) return null;
            foreach (var ch in t.children)
            {
                var hit = FindIn(ch, first, rest, false);
                if (hit != null) return hit;
            }
            return null;
        }

        // Children and behaviours go first, so that OnDestroy still sees a live object (as in Unity).
        internal override void MarkDestroyed()
        {
            foreach (var ch in transform.children.ToArray()) ch.gameObject.MarkDestroyed();
            foreach (var c in components.OrderBy(c => c is Transform).ToArray()) c.MarkDestroyed();
            base.MarkDestroyed();
            persistent.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { on = value; if (this is MonoBehaviour mb) PlayerLoop.Sync(mb); } }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Every live MonoBehaviour; the player loop sends its messages (found by reflection) to these.
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        internal sealed class InvokeRequest { public string method; public float at, repeat; }
        internal sealed class CoroutineRequest { public IEnumerator routine; public Coroutine handle; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public int after; }
        internal bool awoken, enableSent, started;
        internal List<InvokeRequest> invokes = new List<InvokeRequest>();
        internal List<CoroutineRequest> coroutines = new List<CoroutineRequest>();

        internal void ResetRequests() { invokes = new List<InvokeRequest>(); coroutines = new List<CoroutineRequest>(); awoken = enableSent = started = false; }

        public void Invoke(string methodName, float time) => invokes.Add(new InvokeRequest { method = methodName, at = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new InvokeRequest { method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(r => r.method == methodName);

        // As in Unity, the routine runs at once up to its first yield; the player loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Application.Log(LogType.Error, "Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var r = new CoroutineRequest { routine = routine, handle = new Coroutine() };
            r.stack.Push(routine);
            coroutines.Add(r);
            PlayerLoop.Resume(this, r);
            return r.handle;
        }
        public void StopCoroutine(IEnumerator routine) => coroutines.RemoveAll(r => r.routine == routine);
        public void StopCoroutine(Coroutine routine) => coroutines.RemoveAll(r => r.handle == routine);
        public void StopAllCoroutines() => coroutines.Clear();

        public static void print(object message) => Debug.Log(message);

        internal override void MarkDestroyed()
        {
            if (destroyed) return;
            if (awoken) PlayerLoop.Send(this, "OnDestroy");
            base.MarkDestroyed();
            live.RemoveAll(m => ReferenceEquals(m, this));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value); }
        // The art's children that the code counts: the level-up wheel's segments, one for each of the 8 items the server puts on it.
        static readonly Dictionary<string, int> artChildren = new Dictionary<string, int> { ["WheelItems"] = 8 };
        public int childCount
        {
            get
            {
                if (gameObject.placeholder && artChildren.TryGetValue(name, out var n)) GetChild(n - 1);
                return children.Count;
            }
        }
        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && children.Count <= index) Child("Child" + children.Count);
            // For an object that is not a placeholder, an index past the last child throws
            // ArgumentOutOfRangeException from the list; Unity throws its own out-of-bounds
            // exception.
            return children[index];
        }
        Transform Child(string name)
        {
            var go = GameObject.Placeholder(name);
            go.transform.Detach();
            go.transform.Attach(this, -1);
            return go.transform;
        }
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting children inside a foreach still
        /// visits each of them; Unity's enumerator reads the live children, so moving them away
        /// skips some.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // As in Unity, the world position, rotation and scale stay as they were.
        public void SetParent(Transform parent)
        {
            if (parent == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            var rot = rotation;
            Detach();
            Attach(parent, -1);
            position = pos;
            rotation = rot;
            var ps = parent == null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
        }
        internal Transform root => parentField == null ? this : parentField.root;
        internal void Detach()
        {
            (parentField?.children ?? roots).Remove(this);
            parentField = null;
        }
        internal void Attach(Transform parent, int index)
        {
            var list = parent?.children ?? roots;
            list.Remove(this);
            if (index < 0 || index > list.Count) list.Add(this); else list.Insert(index, this);
            parentField = parent;
        }

        List<Transform> Siblings => parentField?.children ?? roots;
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // By child name or "a/b/c" path; inactive children are found too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.Named(part)) ?? (t.gameObject.placeholder ? t.Child(part) : null);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        // An asset is asked for by its name in lower case (as bundles store it): the case of its real name is not known.
        internal bool Named(string name) => this.name == name || gameObject.prefab && string.Equals(this.name, name, StringComparison.OrdinalIgnoreCase);

        internal Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        internal override void MarkDestroyed() => destroyed = true;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        // Simplified layout: the anchored position is the local position (anchors at the parent's pivot).
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect { get { var s = size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }
        // Stretched anchors add their share of the parent's size; a root is a canvas the size of the screen.
        Vector2 size => parentField is RectTransform p ? sizeDelta + Vector2.Scale(anchorMax - anchorMin, p.size) : new Vector2(Screen.width, Screen.height);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var max = offsetMax; SetOffsets(value, max); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var min = offsetMin; SetOffsets(min, value); }
        }
        void SetOffsets(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
