// Stand-in for the Unity engine's player loop. Not part of Unity's API: the program's start uses
// it to reset the engine, register resources and prefabs, set the pointer and step frames.
// One frame: Start for new behaviours, Update, coroutines, Invoke timers, tweens, animators,
// audio, then the objects destroyed during the frame go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<Transform> roots = new List<Transform>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static List<Action<float>> tickers = new List<Action<float>>();
        internal static float time;
        static bool loading;
        /// <summary>Where Debug.Log and print go; standard output unless the start points it elsewhere.</summary>
        public static Action<string> Log = Console.WriteLine;
        public static int frameCount { get; private set; }

        internal class Timer
        {
            public float at; public Action action;
            public Timer(float at, Action action) { this.at = at; this.action = action; }
        }

        /// <summary>An empty scene, loading (no Awake until EndLoad). dataPath holds Resources/; saveDir is where PlayerPrefs are saved.</summary>
        public static void Reset(string dataPath, string saveDir)
        {
            roots = new List<Transform>(); coroutines = new List<Coroutine>(); timers = new List<Timer>();
            destroyQueue = new List<Object>(); resources = new Dictionary<string, Object>(); tickers = new List<Action<float>>();
            time = 0; frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Application.dataPath = dataPath; Application.persistentDataPath = saveDir;
            Directory.CreateDirectory(saveDir);
            PlayerPrefs.Load();
            Input.Clear();
            loading = true;
        }

        /// <summary>Ends the scene's loading: as when a scene file loads, every object's fields are set
        /// before any Awake runs; now the active objects wake.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (Transform r in roots.ToArray()) AwakeTree(r);
        }

        public static IEnumerable<GameObject> RootObjects() { foreach (Transform t in roots.ToArray()) yield return t.gameObject; }

        /// <summary>A prefab: taken out of the scene (it never wakes) and loadable from Resources by path.</summary>
        public static GameObject MakePrefab(GameObject go, string resourcePath = null)
        {
            go.transform.SetParent(null, false);
            roots.Remove(go.transform);
            go.isAsset = true;
            if (resourcePath != null) resources[resourcePath] = go;
            return go;
        }

        /// <summary>Pointer state for the next frame: position, and whether the button went down or up in it.</summary>
        public static void SetPointer(Vector3 position, bool down, bool up)
        {
            Input.mousePosition = position; Input.down = down; Input.up = up;
            if (down) Input.held = true;
            if (up) Input.held = false;
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += FrameTime;
            Time.time = time;
            var behaviours = new List<MonoBehaviour>();
            foreach (Transform r in roots.ToArray()) CollectActive(r, behaviours);
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray()) if (!(co.waitingOn is WaitForEndOfFrame)) Step(co);
            foreach (Timer t in timers.ToArray()) if (t.at <= time + 1e-4f) { timers.Remove(t); t.action(); }
            DG.Tweening.TweenManager.Update(Time.deltaTime);
            foreach (Action<float> tick in tickers.ToArray()) tick(Time.deltaTime);
            foreach (Coroutine co in coroutines.ToArray()) if (co.waitingOn is WaitForEndOfFrame) Step(co, true);
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.down = false; Input.up = false;
        }

        static void CollectActive(Transform t, List<MonoBehaviour> list)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf || go.isAsset || go.destroyed) return;
            foreach (Component c in go.components) if (c is MonoBehaviour m) list.Add(m);
            foreach (Transform ch in t.children.ToArray()) CollectActive(ch, list);
        }

        /// <summary>Awake for every behaviour of an object tree that has just become active.</summary>
        internal static void AwakeTree(Transform t)
        {
            GameObject go = t.gameObject;
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
            foreach (Transform ch in t.children.ToArray()) AwakeTree(ch);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0) { m = mi; break; }
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a parameterless method by name, as the engine calls messages; a coroutine method is started.</summary>
        internal static bool Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            object r;
            try { r = m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (r is IEnumerator en) b.StartCoroutine(en);
            return true;
        }

        internal static void Step(Coroutine co, bool endOfFrame = false)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            object w = co.waitingOn;
            if (w is Coroutine inner && !inner.done) return;
            if (w is WaitForSeconds ws) { ws.seconds -= Time.deltaTime; if (ws.seconds > 0) return; }
            if (w is WWW www && !www.isDone) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); co.done = true; return; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            if (y is IEnumerator sub) y = co.owner.StartCoroutine(sub);
            if (y is WaitForSeconds s) y = new WaitForSeconds(s.seconds);
            co.waitingOn = y;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform); else roots.Remove(g.transform);
                MarkDestroyed(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            foreach (Transform ch in t.children) MarkDestroyed(ch);
        }

        /// <summary>Calls every behaviour's method of that name on one object (an animation event or SendMessage).</summary>
        public static void SendMessage(GameObject go, string method)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && FindMethod(m.GetType(), method) != null) { found = true; Call(m, method); }
            if (!found) Debug.Log("(engine) no receiver for " + method + " on " + go.name);
        }
    }
}
