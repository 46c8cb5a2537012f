// Stand-in for DOTween (namespace DG.Tweening), the Unity tweening library the game's scripts use.
// Our own small implementation, written from how the scripts call it, with only those members:
// DOTween.To (float, int, Vector2), DOTween.Sequence (Append, Insert, InsertCallback,
// AppendCallback, AppendInterval), the Transform shortcuts (DOScale, DOScaleX, DOLocalMove, DOMove,
// DOLocalJump, DOLocalRotate, DOPause, DOPlayForward, DOPlayBackwards) and OnComplete, SetEase,
// SetAutoKill, Pause, From. Tweens really animate: a hidden MonoBehaviour kept across scenes
// advances every live tween by Time.deltaTime each frame; a tween reaches its end value, calls
// OnComplete once, and dies silently (no OnComplete) when its target is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>Easing curves. OutQuad is the default of a tween that sets none.</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutQuart,
    }

    /// <summary>Fast takes the shortest way to the end angles; FastBeyond360 turns the full amount.</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    /// <summary>Any tween or sequence: a timeline of a given duration, played forward or backwards.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float position;          // time reached on the timeline, 0..duration
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool autoKill = true;
        internal bool started;
        internal bool completed;
        internal bool killed;
        internal bool nested;             // driven by a Sequence, not by the global list
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        /// <summary>Captures start values; called once, when the tween first plays.</summary>
        internal virtual void Startup() { }

        /// <summary>Sets the animated values for the current position.</summary>
        internal abstract void Apply();

        internal bool TargetDestroyed()
        {
            if (target is Component c)
            {
                if (c == null) return true;
                GameObject go = c.gameObject;
                return go == null;
            }
            if (target is UnityEngine.Object o) return o == null;
            return false;
        }

        /// <summary>Advances by dt (the driver or the owning sequence calls this).</summary>
        internal void Advance(float dt)
        {
            if (killed) return;
            if (TargetDestroyed()) { killed = true; return; }
            if (!isPlaying) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            if (isBackwards)
            {
                position -= dt;
                if (position <= 0f)
                {
                    position = 0f;
                    Apply();
                    isPlaying = false;
                    completed = false;
                    return;
                }
                completed = false;
                Apply();
                return;
            }
            position += dt;
            if (position >= duration)
            {
                position = duration;
                Apply();
                if (!completed)
                {
                    completed = true;
                    isPlaying = false;
                    if (autoKill) killed = true;
                    TweenRunner.Invoke(onComplete);
                }
                return;
            }
            Apply();
        }

        internal float EasedRatio()
        {
            if (duration <= 0f) return 1f;
            float t = position / duration;
            if (t < 0f) t = 0f;
            if (t > 1f) t = 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
                default: { float u = 1f - t; return 1f - u * u; }
            }
        }
    }

    /// <summary>A tween of one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>From(isRelative): the current value becomes the end; the tween starts from the
        /// given value (current + given when relative), which is applied at once.</summary>
        internal abstract void MakeFrom(bool isRelative);
    }

    /// <summary>Tweener of a value of type T through a getter/setter pair.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly System.Func<T, T, float, T> lerp;
        readonly System.Func<T, T, T> add;
        T startValue;
        T endValue;
        readonly float rawPower;          // jump height, for jumps
        readonly int jumps;
        readonly System.Func<T, float, int, float, T> jumpOffset;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            System.Func<T, T, float, T> lerp, System.Func<T, T, T> add,
            System.Func<T, float, int, float, T> jumpOffset = null, float jumpPower = 0f, int numJumps = 0)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
            this.jumpOffset = jumpOffset;
            this.rawPower = jumpPower;
            this.jumps = numJumps;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void MakeFrom(bool isRelative)
        {
            if (TargetDestroyed()) return;
            T current = getter();
            T from = isRelative ? add(current, endValue) : endValue;
            endValue = current;
            startValue = from;
            started = true;
            setter(from);
        }

        internal override void Apply()
        {
            if (TargetDestroyed()) { killed = true; return; }
            T value;
            if (position >= duration) value = endValue;
            else if (position <= 0f) value = startValue;
            else value = lerp(startValue, endValue, EasedRatio());
            if (jumpOffset != null && duration > 0f)
                value = jumpOffset(value, rawPower, jumps, position / duration);
            setter(value);
        }
    }

    /// <summary>A timeline holding tweens and callbacks at given times.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float time;
            public Tween tween;           // null for a callback
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            t.nested = true;
            t.isPlaying = true;
            TweenRunner.Remove(t);
            Add(new Item { time = atPosition, tween = t });
            float end = atPosition + t.duration;
            if (end > duration) duration = end;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { time = atPosition, callback = callback });
            if (atPosition > duration) duration = atPosition;
            return this;
        }

        void Add(Item item)
        {
            // Keep items ordered by time; equal times keep the order they were added in.
            int i = items.Count;
            while (i > 0 && items[i - 1].time > item.time) i--;
            items.Insert(i, item);
        }

        internal override void Apply()
        {
            // Forward only (the scripts never rewind a sequence). Items run in time order, so a
            // tween appended after another captures its start value once the first has ended.
            foreach (Item item in items.ToArray())
            {
                if (item.done || position < item.time) continue;
                if (item.tween == null)
                {
                    item.done = true;
                    TweenRunner.Invoke(item.callback);
                    continue;
                }
                Tween t = item.tween;
                if (t.killed) { item.done = true; continue; }
                float local = position - item.time;
                t.Advance(local - t.position);
                if (t.killed || t.completed) item.done = true;
            }
        }
    }

    /// <summary>Entry points: DOTween.To and DOTween.Sequence.</summary>
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenRunner.Add(new ValueTweener<float>(null, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenRunner.Add(new ValueTweener<int>(null, getter, setter, endValue, duration,
                (a, b, t) => (int)System.MathF.Round(a + (b - a) * t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenRunner.Add(new ValueTweener<Vector2>(null, getter, setter, endValue, duration,
                (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t),
                (a, b) => new Vector2(a.x + b.x, a.y + b.y)));
        }

        public static Sequence Sequence()
        {
            return TweenRunner.Add(new Sequence());
        }
    }

    /// <summary>Settings chained on a tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.isPlaying = false;
            return t;
        }

        public static Tweener From(this Tweener t, bool isRelative)
        {
            t?.MakeFrom(isRelative);
            return t;
        }
    }

    /// <summary>Transform shortcuts: tweens whose target is the transform.</summary>
    public static class ShortcutExtensions
    {
        static Vector3 Lerp3(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        static Vector3 Add3(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        static Tweener V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(new ValueTweener<Vector3>(target, getter, setter, endValue, duration, Lerp3, Add3));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return TweenRunner.Add(new ValueTweener<float>(target, () => target.localScale.x,
                x => { Vector3 s = target.localScale; target.localScale = new Vector3(x, s.y, s.z); },
                endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        /// <summary>Moves to endValue in local space while hopping numJumps times, each jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            return TweenRunner.Add(new ValueTweener<Vector3>(target, () => target.localPosition,
                v => target.localPosition = v, endValue, duration, Lerp3, Add3,
                (v, power, jumps, ratio) =>
                {
                    if (ratio <= 0f || ratio >= 1f) return v;
                    float f = ratio * jumps;
                    f -= (float)System.Math.Floor(f);            // progress within the current hop
                    return new Vector3(v.x, v.y + power * 4f * f * (1f - f), v.z);
                },
                jumpPower, numJumps));
        }

        /// <summary>Rotates the local Euler angles to endValue. Fast turns each axis the short way;
        /// FastBeyond360 turns the whole amount (e.g. a relative 360 is a full turn).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            System.Func<Vector3, Vector3, float, Vector3> lerp;
            if (mode == RotateMode.FastBeyond360)
                lerp = Lerp3;
            else
                lerp = (a, b, t) => new Vector3(
                    a.x + ShortDelta(a.x, b.x) * t,
                    a.y + ShortDelta(a.y, b.y) * t,
                    a.z + ShortDelta(a.z, b.z) * t);
            return TweenRunner.Add(new ValueTweener<Vector3>(target, () => target.localEulerAngles,
                v => target.localEulerAngles = v, endValue, duration, lerp, Add3));
        }

        static float ShortDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>Pauses every tween on this target; returns how many.</summary>
        public static int DOPause(this Transform target)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.ByTarget(target))
            {
                if (t.isPlaying) n++;
                t.isPlaying = false;
            }
            return n;
        }

        /// <summary>Plays every tween on this target forward from where it is.</summary>
        public static int DOPlayForward(this Transform target)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.ByTarget(target))
            {
                t.isBackwards = false;
                if (!t.completed && (!t.started || t.position < t.duration)) { t.isPlaying = true; n++; }
            }
            return n;
        }

        /// <summary>Plays every tween on this target backwards to its start.</summary>
        public static int DOPlayBackwards(this Transform target)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.ByTarget(target))
            {
                t.isBackwards = true;
                if (t.started && t.position > 0f) { t.isPlaying = true; n++; }
            }
            return n;
        }
    }

    /// <summary>The live top-level tweens, and the hidden object whose Update advances them.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> live = new List<Tween>();
        static TweenDriver driver;

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureDriver();
            live.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => live.Remove(t);

        internal static List<Tween> ByTarget(object target)
        {
            var found = new List<Tween>();
            foreach (Tween t in live)
                if (!t.killed && !t.nested && ReferenceEquals(t.target, target)) found.Add(t);
            return found;
        }

        static void EnsureDriver()
        {
            if (driver != null) return;
            // A driver that existed but was destroyed means the world it ran in is gone (it is kept
            // across scene loads), so the tweens of that world go with it.
            if (!ReferenceEquals(driver, null)) live.Clear();
            var go = new GameObject("[DOTween]");
            driver = go.AddComponent<TweenDriver>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            callback();
        }

        /// <summary>Advances every live tween by dt; tweens started meanwhile wait for the next frame.</summary>
        internal static void Tick(float dt)
        {
            if (live.Count == 0) return;
            foreach (Tween t in live.ToArray())
            {
                if (t.killed || t.nested) continue;
                try
                {
                    t.Advance(dt);
                }
                catch (System.Exception e)
                {
                    // As DOTween's safe mode does: report the error, stop that tween, keep the others.
                    t.killed = true;
                    Debug.LogError("DOTween stand-in: a tween or its callback threw: " + e);
                }
            }
            live.RemoveAll(t => t.killed || t.nested);
        }
    }

    /// <summary>The hidden driver: one per game, kept across scenes.</summary>
    internal sealed class TweenDriver : MonoBehaviour
    {
        void Update()
        {
            TweenRunner.Tick(Time.deltaTime);
        }
    }
}
