// Stand-in for the Unity engine's object model: a named tree of GameObjects with components,
// Instantiate as a deep copy, Destroy at frame end, SetActive with Awake / Start / Update,
// Invoke and coroutines. No rendering, physics or serialization: the program's start builds the
// scene in code and drives the frame loop through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public string name { get { return _name; } set { _name = value ?? ""; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Cloner.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Cloner.Clone(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.localEulerAngles = rotation.eulerAngles;
            return copy;
        }
        public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
        public static void Destroy(Object o, float t) { if (o) Engine.timers.Add(new Engine.Timer(Engine.time + t, () => Destroy(o))); }
        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool _active = true;
        public Transform transform { get; private set; }
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(transform);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject._active || t.gameObject.isAsset || t.gameObject.destroyed) return false;
                return true;
            }
        }

        internal void SetActiveRaw(bool value) { _active = value; }
        /// <summary>
        /// Only Awake is sent when the object becomes active. Unlike Unity, no OnEnable or
        /// OnDisable is called on activation or deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            if (value && activeInHierarchy) Engine.AwakeTree(transform);
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject._active) return;
            foreach (Component c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
            foreach (Transform ch in t.children.ToArray()) Collect(ch, inactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.AwakeTree(transform);
            return c;
        }

        internal void ReplaceTransform(Transform nt)
        {
            Transform old = transform;
            nt.gameObject = this;
            nt.CopyFrom(old);
            components[components.IndexOf(old)] = nt;
            transform = nt;
            if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = nt;
            else { int i = Engine.roots.IndexOf(old); if (i >= 0) Engine.roots[i] = nt; }
            foreach (Transform ch in nt.children) ch._parent = nt;
        }

        /// <summary>Active objects only; a name with '/' is a path from a root object.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (Transform r in Engine.roots.ToArray())
                    if (r.name == parts[0] && r.gameObject.activeInHierarchy)
                    {
                        Transform t = r.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (Transform r in Engine.roots.ToArray())
            {
                GameObject g = FindIn(r, name);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindIn(Transform t, string name)
        {
            GameObject go = t.gameObject;
            if (!go._active || go.isAsset || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform ch in t.children.ToArray()) { GameObject g = FindIn(ch, name); if (g != null) return g; }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject { get { return _go; } internal set { _go = value; } }
        public virtual Transform transform { get { return _go.transform; } }
        public new string name { get { return _go.name; } set { _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
        internal Component ShallowCopy() { return (Component)MemberwiseClone(); }
        public override string ToString() { return (_go != null ? _go.name : "?") + " (" + GetType().Name + ")"; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object waitingOn;
    }
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time)
        {
            // The timer fires on Engine.time, which grows by one fixed frame time each frame
            // whatever Time.timeScale is. In Unity an Invoke follows scaled time, so a timeScale
            // of zero holds it.
            Engine.timers.Add(new Engine.Timer(Engine.time + time, () => { if (this) Engine.Call(this, methodName); }));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal virtual void CopyFrom(Transform o)
        {
            localPosition = o.localPosition; localScale = o.localScale; localEulerAngles = o.localEulerAngles;
            _parent = o._parent; children.AddRange(o.children);
        }

        public override Transform transform { get { return this; } }
        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles
        {
            // Unity composes rotations as quaternions. Here the parent's Euler angles and the
            // local ones are added axis by axis: parent (0,0,30) with local (0,0,20) gives
            // (0,0,50).
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        /// <summary>Scale and offset only: rotations are kept but do not move points.</summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public void Rotate(Vector3 e) { localEulerAngles += e; }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            if (!wasActive && gameObject.activeInHierarchy) Engine.AwakeTree(this);
        }

        /// <summary>A child, or a path of children "a/b/c", active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in t.children) if (ch.name == part && !ch.destroyed) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>Anchors are taken as centred, so this is the local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }
        }
    }

    /// <summary>Instantiate: a deep copy of the object tree; references into the copied tree point at the copies.</summary>
    static class Cloner
    {
        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject g) return (T)(Object)CloneTree(g, parent);
            // Unity returns the copy of the very component passed. This takes the first component
            // of that type on the copied root, so with two of that type it can be the other one.
            if (original is Component c) return (T)(Object)CloneTree(c.gameObject, parent).GetComponent(c.GetType());
            // Any other object, such as a Material, is returned itself and not copied, while
            // Unity's Instantiate makes a new object.
            return original;
        }

        static GameObject CloneTree(GameObject src, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(src, map, true);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localScale = src.transform.localScale;
            if (copy.activeInHierarchy) Engine.AwakeTree(copy.transform);
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map, bool root)
        {
            var go = new GameObject(root ? src.name + "(Clone)" : src.name);
            Engine.roots.Remove(go.transform);
            go.SetActiveRaw(src.activeSelf);
            go.tag = src.tag;
            if (src.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition; t.localScale = src.transform.localScale; t.localEulerAngles = src.transform.localEulerAngles;
            // Anchors are not copied: the copy's anchorMin and anchorMax stay at the centred
            // default, unlike Unity, where Instantiate copies them.
            if (src.transform is RectTransform sr) { var r = (RectTransform)t; r.sizeDelta = sr.sizeDelta; r.pivot = sr.pivot; }
            map[src] = go; map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields.
                Component cc = c.ShallowCopy();
                cc.gameObject = go;
                if (cc is MonoBehaviour m) { m.awoken = false; m.started = false; }
                if (cc is Renderer rr) rr.ownsMaterial = false;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyObjects(ch.gameObject, map, false);
                cg.transform._parent = t;
                t.children.Add(cg.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType == typeof(string) || f.IsInitOnly) continue;
                    f.SetValue(c, CopyValue(f.GetValue(c), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            // A copied UnityEvent starts with no listeners, whereas Unity keeps the persistent
            // listeners on the copy.
            if (v is Events.UnityEvent) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            // Any other reference, such as an instance of a plain class, is shared between
            // original and copy. Unity copies serializable class fields by value.
            return v;
        }
    }
}
