// Small working replacement for the DOTween tween library (DG.Tweening), written for the calls the
// game's scripts make: tweens interpolate on the engine's frame clock (Time.deltaTime, stepped by
// UnityEngine.Engine.Frame), with ease, delay, loops, sequences (Append / Insert), OnComplete,
// Kill / Pause / Play / Restart, DOVirtual.DelayedCall, DOTween.To and the shortcut methods used.
// Start values are taken when a tween starts (after its delay), as the library does; a tween whose
// target has been destroyed is dropped silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool playing = true, killed, started, inSequence;
        internal float position;      // time inside the current loop, delay excluded
        internal float delayLeft = -1;
        internal int completedLoops;

        protected Tween() { TweenManager.Add(this); }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Goto(duration); onComplete?.Invoke(); }
            killed = true;
        }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            completedLoops = 0;
            delayLeft = includeDelay ? delay : 0;
            Goto(0);
            playing = true;
        }

        internal abstract void Startup();
        internal abstract void Goto(float time);

        internal float Eased(float t) { return inSequence && ease == Ease.Unset ? t : TweenManager.Evaluate(ease, t); }

        /// <summary>Advances a free-standing tween; false once it is done.</summary>
        internal void Advance(float dt)
        {
            if (delayLeft < 0) delayLeft = delay;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started) { started = true; Startup(); }
            float p = position + dt;
            while (p >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Goto(duration);
                    killed = true;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0) { Goto(duration); return; }
                p -= duration;
                // Incremental gets no handling of its own here and replays from the start, unlike
                // DOTween, where each Incremental loop carries on from the last one's end.
                if (loopType == LoopType.Restart) { Goto(duration); Goto(0); }
            }
            Goto(p);
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;   // eased progress 0..1
        internal override void Startup() { startup?.Invoke(); }
        internal override void Goto(float time)
        {
            if (!started) { started = true; Startup(); }
            position = time;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(time / duration);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1 - t;
            apply?.Invoke(Eased(t));
        }
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Insert(float at, Tween t)
        {
            t.inSequence = true;
            t.playing = false;
            TweenManager.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(at + t.delay, t));
            duration = Math.Max(duration, at + t.delay + t.duration * Math.Max(t.loops, 1));
            return this;
        }
        public Sequence AppendCallback(TweenCallback cb) { return InsertCallback(duration, cb); }
        public Sequence InsertCallback(float at, TweenCallback cb)
        {
            var t = new Tweener();
            t.onComplete = cb;
            return Insert(at, t);
        }

        internal override void Startup() { }
        internal override void Goto(float time)
        {
            float from = position;
            position = time;
            if (time < from)
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Tween t = items[i].Value;
                    t.completedLoops = 0; t.killed = false;
                    if (t.started) t.Goto(0);
                }
            foreach (var it in items)
            {
                Tween t = it.Value;
                float local = time - it.Key;
                if (local < 0 || (t.killed && time >= from)) continue;
                float total = t.duration * Math.Max(t.loops, 1);
                if (local >= total)
                {
                    t.Goto(t.duration);
                    if (!t.killed) { t.killed = true; t.onComplete?.Invoke(); }
                }
                else t.Goto(t.duration <= 0 ? 0 : local % t.duration);
            }
        }
    }

    static class TweenManager
    {
        static List<Tween> tweens = new List<Tween>();
        static int frame = -1;
        internal static void Add(Tween t) { Sync(); tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }
        /// <summary>A new engine scene (frame count back at 0) starts with no tweens.</summary>
        static void Sync() { if (Engine.frameCount < frame) tweens = new List<Tween>(); frame = Engine.frameCount; }

        internal static void Update(float dt)
        {
            Sync();
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || TargetGone(t)) { t.killed = true; tweens.Remove(t); continue; }
                if (!t.playing) continue;
                try { t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); t.killed = true; }
                if (t.killed) tweens.Remove(t);
            }
        }
        static bool TargetGone(Tween t) { return t.target is UnityEngine.Object o && !o; }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (ReferenceEquals(t.target, target) && !t.killed) { t.Kill(complete); tweens.Remove(t); n++; }
            return n;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2 * t) / 2 : 0.5f + Evaluate(Ease.OutBack, 2 * t - 1) / 2;
                default: return 1 - (1 - t) * (1 - t);   // OutQuad, the library's default
            }
        }

        internal static TweenerCore<T, T, P> Make<T, P>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) where P : struct
        {
            var tw = new TweenerCore<T, T, P> { target = target, duration = duration };
            T start = default(T);
            tw.startup = () => start = get();
            tw.apply = e => set(lerp(start, end, e));
            return tw;
        }
        internal static float Lf(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector3 L3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        internal static Vector2 L2(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

        /// <summary>Adds the change in eased progress since the last step, so several such tweens add up.</summary>
        internal static Tweener By(object target, Vector3 by, float duration, Action<Vector3> add)
        {
            var tw = new TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> { target = target, duration = duration };
            float last = 0;
            tw.startup = () => last = 0;
            tw.apply = e => { add(by * (e - last)); last = e; };
            return tw;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
        public static TweenerCore<Vector2, Vector2, Plugins.Options.VectorOptions> To(Core.DOGetter<Vector2> getter, Core.DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Make<Vector2, Plugins.Options.VectorOptions>(null, () => getter(), v => setter(v), endValue, duration, TweenManager.L2);
        }
        public static TweenerCore<float, float, Plugins.Options.FloatOptions> To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Make<float, Plugins.Options.FloatOptions>(null, () => getter(), v => setter(v), endValue, duration, TweenManager.Lf);
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored in this stub, so the call runs on the same dt as every other
        /// tween. In DOTween the default true makes a delayed call run on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tweener { delay = delay, onComplete = callback, ease = Ease.Linear };
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loopType = type; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.KillTarget(target, complete); }

        /// <summary>
        /// snapping is ignored in these move shortcuts. DOTween rounds the values to whole numbers
        /// when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return TweenManager.Make<Vector3, Plugins.Options.VectorOptions>(t, () => t.position, v => t.position = v, end, duration, TweenManager.L3);
        }
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return TweenManager.Make<Vector3, Plugins.Options.VectorOptions>(t, () => t.localPosition, v => t.localPosition = v, end, duration, TweenManager.L3);
        }
        public static TweenerCore<float, float, Plugins.Options.FloatOptions> DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
        {
            return TweenManager.Make<float, Plugins.Options.FloatOptions>(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, duration, TweenManager.Lf);
        }
        public static TweenerCore<float, float, Plugins.Options.FloatOptions> DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            return TweenManager.Make<float, Plugins.Options.FloatOptions>(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, duration, TweenManager.Lf);
        }
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScale(this Transform t, Vector3 end, float duration)
        {
            return TweenManager.Make<Vector3, Plugins.Options.VectorOptions>(t, () => t.localScale, v => t.localScale = v, end, duration, TweenManager.L3);
        }
        public static TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScale(this Transform t, float end, float duration)
        {
            return t.DOScale(new Vector3(end, end, end), duration);
        }
        /// <summary>
        /// Fast and FastBeyond360 both lerp the Euler angles in this stub, and WorldAxisAdd adds in
        /// local space like LocalAxisAdd. DOTween's Fast takes the shortest rotation, so 350 to 10
        /// degrees swings back 340 here instead of turning 20.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, Plugins.Options.QuaternionOptions> DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tw = new TweenerCore<Quaternion, Vector3, Plugins.Options.QuaternionOptions> { target = t, duration = duration };
            Vector3 start = Vector3.zero;
            tw.startup = () => start = t.localEulerAngles;
            tw.apply = e => t.localEulerAngles = mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd ? start + end * e : TweenManager.L3(start, end, e);
            return tw;
        }
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 by, float duration) { return TweenManager.By(t, by, duration, d => t.position += d); }
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float duration) { return TweenManager.By(t, by, duration, d => t.localPosition += d); }
        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 by, float duration) { return TweenManager.By(t, by, duration, d => t.localScale += d); }

        public static TweenerCore<float, float, Plugins.Options.FloatOptions> DOFade(this CanvasGroup g, float end, float duration)
        {
            return TweenManager.Make<float, Plugins.Options.FloatOptions>(g, () => g.alpha, v => g.alpha = v, end, duration, TweenManager.Lf);
        }
        public static TweenerCore<Color, Color, Plugins.Options.ColorOptions> DOFade(this Graphic g, float end, float duration)
        {
            var tw = new TweenerCore<Color, Color, Plugins.Options.ColorOptions> { target = g, duration = duration };
            float start = 0;
            tw.startup = () => start = g.color.a;
            tw.apply = e => { Color c = g.color; c.a = TweenManager.Lf(start, end, e); g.color = c; };
            return tw;
        }
        public static TweenerCore<Color, Color, Plugins.Options.ColorOptions> DOColor(this Graphic g, Color end, float duration)
        {
            return TweenManager.Make<Color, Plugins.Options.ColorOptions>(g, () => g.color, v => g.color = v, end, duration, (a, b, e) => Color.Lerp(a, b, e));
        }
        /// <summary>Writes the end text over the start text, one more character at each step.</summary>
        public static TweenerCore<string, string, Plugins.Options.StringOptions> DOText(this Text text, string end, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // scrambleMode, scrambleChars and richTextEnabled are ignored in this stub. DOTween
            // fills the not yet written part with scrambled characters when a mode is set.
            var tw = new TweenerCore<string, string, Plugins.Options.StringOptions> { target = text, duration = duration, ease = Ease.Linear };
            string start = "";
            tw.startup = () => start = text.text ?? "";
            tw.apply = e =>
            {
                int n = (int)Math.Round(end.Length * e);
                text.text = end.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
            };
            return tw;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct StringOptions { }
    public struct QuaternionOptions { }
}
