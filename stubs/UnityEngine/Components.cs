// Stand-in for the Unity engine's built-in components: AudioSource (plays a clip on the frame
// clock, silently), Animator (a controller the start supplies: trigger -> state, and the
// animation-event methods called on the animator's own object when the state's clip ends),
// CanvasGroup, Camera, renderers, ParticleSystem; UnityEngine.Social; the Android bridge classes
// (AndroidJavaClass / AndroidJavaObject: no Java runtime here, each call is logged and answers nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake;
        public float time;
        bool playing, paused;
        bool ticking;

        public bool isPlaying { get { return playing && !paused; } }
        /// <summary>Stand-in only, for the start's `screen`: stopped by Pause and not yet resumed.</summary>
        public bool isPaused { get { return playing && paused; } }

        void EnsureTicking()
        {
            if (ticking) return;
            ticking = true;
            Engine.tickers.Add(dt =>
            {
                if (!this || !isPlaying || !gameObject.activeInHierarchy) return;
                time += dt;
                if (clip != null && time >= clip.length)
                {
                    if (loop) time -= clip.length;
                    else { playing = false; time = 0; }
                }
            });
        }
        /// <summary>Starts the clip from its beginning; a paused source resumes instead, as the engine does.</summary>
        public void Play() { EnsureTicking(); if (!(playing && paused)) time = 0; playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; time = 0; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        /// <summary>The clips are silent: every band is zero.</summary>
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) { return new float[numSamples]; }
    }

    /// <summary>What the scene's animator controller holds: per trigger, the state entered, its clip's
    /// length, what the clip shows, and the animation-event methods called when the clip ends.</summary>
    public class RuntimeAnimatorController
    {
        public class State
        {
            public Func<string> name;
            public float length;
            public Action<Animator> show;
            public Func<string[]> events;
        }
        internal readonly Dictionary<string, State> states = new Dictionary<string, State>();
        public RuntimeAnimatorController On(string trigger, string state, float length, Action<Animator> show, params string[] events)
        {
            return On(trigger, () => state, length, show, () => events);
        }
        /// <summary>A state whose name and events are worked out when the trigger fires (one clip per source state).</summary>
        public RuntimeAnimatorController On(string trigger, Func<string> state, float length, Action<Animator> show, Func<string[]> events)
        {
            states[trigger] = new State { name = state, length = length, show = show, events = events };
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        internal float normalizedTime;
        public bool IsName(string n) { return name == n; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        string current = "";
        float stateTime;
        RuntimeAnimatorController.State pending;
        string[] pendingEvents;
        bool ticking;

        public void SetTrigger(string trigger)
        {
            if (runtimeAnimatorController == null || !runtimeAnimatorController.states.TryGetValue(trigger, out var st))
            {
                Debug.Log("(Animator) " + gameObject.name + ": no state for trigger " + trigger);
                return;
            }
            if (!ticking)
            {
                ticking = true;
                Engine.tickers.Add(Tick);
            }
            current = st.name();
            stateTime = 0;
            pendingEvents = st.events();
            pending = st;
            if (st.show != null) st.show(this);
        }

        void Tick(float dt)
        {
            if (!this || pending == null || !gameObject.activeInHierarchy) return;
            stateTime += dt * speed;
            if (stateTime + 1e-4f < pending.length) return;
            var st = pending;
            pending = null;
            foreach (string e in pendingEvents) Engine.SendMessage(gameObject, e);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { name = current, normalizedTime = pending == null ? 1 : stateTime / Math.Max(pending.length, 1e-4f) };
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.RootObjects())
                    foreach (Camera c in g.GetComponentsInChildren<Camera>())
                        if (c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material m) { color = m.color; foreach (var p in m.colors) colors[p.Key] = p.Value; }
        public void SetColor(string property, Color c) { colors[property] = c; if (property == "_Color") color = c; }
    }

    public class Renderer : Component
    {
        Material _material;
        internal bool ownsMaterial; // as in Unity, `material` is this renderer's own copy (a clone's first access copies the shared one)
        public bool enabled = true;
        public Material material { get { if (!ownsMaterial) { _material = _material == null ? new Material() : new Material(_material); ownsMaterial = true; } return _material; } set { _material = value; ownsMaterial = true; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool loop;
        public bool isPlaying { get; private set; }
    }

    /// <summary>The platform's leaderboard: none is signed in here, so a report fails.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("(Social) ReportScore " + score + " to " + board + ": no platform signed in");
            if (callback != null) callback(false);
        }
    }

    /// <summary>No Java runtime: a class's statics are empty objects whose calls are logged.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T GetStatic<T>(string field)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + field);
            return default(T);
        }
        public void Call(string method, params object[] args)
        {
            Debug.Log("(Android) " + className + "." + method + "(" + string.Join(", ", args) + "): no ad shown, no reward");
        }
        public void Dispose() { }
    }
}
