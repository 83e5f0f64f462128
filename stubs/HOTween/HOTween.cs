/*
 * Stand-in for the HOTween tween engine: tweens of named fields and properties (float, Vector3,
 * Color) with the ease types the game uses, delays, loops, completion callbacks and sequences,
 * driven each frame by a kept object of the engine. A tween whose target was destroyed stops quietly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseOutQuad, EaseInBack, EaseOutBack, EaseOutBounce, EaseOutElastic, EaseOutExpo }

    public enum LoopType { Restart, Yoyo }

    public abstract class ABSTweenComponent
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal float delay, elapsed;
        internal TweenDelegate.TweenCallback onComplete;
        internal bool done;

        internal abstract float duration { get; }
        internal abstract bool Alive { get; }
        internal abstract void Apply(float time);

        public void Play() { if (!HOTween.running.Contains(this)) HOTween.Add(this); }
        public void Kill() { HOTween.running.Remove(this); done = true; }

        // Sets the state at a time counted from the end of the delay; true once the last loop ended.
        internal bool Set(float local)
        {
            if (local < 0) return false;
            float d = duration;
            int loop = d <= 0 ? 0 : (int)(local / d);
            bool end = loops >= 0 && (d <= 0 || loop >= loops);
            if (end) loop = Math.Max(loops - 1, 0);
            float t = end ? d : local - loop * d;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? d - t : t);
            return end;
        }

        // Advances a running tween by one frame; false when it ended.
        internal bool Update(float dt)
        {
            if (!Alive) return false;
            elapsed += dt;
            if (!Set(elapsed - delay)) return true;
            done = true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : ABSTweenComponent
    {
        internal object target;
        internal float time;
        internal EaseType ease = EaseType.EaseOutQuad;
        internal List<(MemberInfo member, object start, object end)> props = new List<(MemberInfo, object, object)>();
        bool started;

        internal override float duration => time;
        internal override bool Alive => !(target is UnityEngine.Object o && o == null);

        internal override void Apply(float t)
        {
            if (!started)
            {
                started = true;
                props = props.Select(p => (p.member, Get(p.member), p.end)).ToList();
            }
            float e = Ease(ease, time <= 0 ? 1 : t / time);
            foreach (var p in props) Put(p.member, Lerp(p.start, p.end, e));
        }

        object Get(MemberInfo m) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
        void Put(MemberInfo m, object v) { if (m is FieldInfo f) f.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v); }

        static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * t;
                case Vector3 v: return Vector3.LerpUnclamped(v, (Vector3)b, t);
                case Color c:
                    Color d = (Color)b;
                    return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
                // Only float, Vector3 and Color members can be tweened here, and any other type
                // throws NotSupportedException when the tween first applies, while HOTween also
                // tweens ints, Vector2, Quaternion and more.
                default: throw new NotSupportedException("HOTween: cannot tween " + a?.GetType().Name);
            }
        }

        static float Ease(EaseType type, float t)
        {
            const float s = 1.70158f;
            switch (type)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInBack: return t * t * ((s + 1) * t - s);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseOutElastic:
                    return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                case EaseType.EaseOutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5 / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Sequence : ABSTweenComponent
    {
        readonly List<(float offset, Tweener tween)> items = new List<(float, Tweener)>();
        float length;

        public Sequence(SequenceParms parms)
        {
            loops = parms.loops;
            loopType = parms.loopType;
        }

        internal override float duration => length;
        internal override bool Alive => items.All(i => i.tween.Alive);

        public void Append(Tweener tween)
        {
            HOTween.running.Remove(tween);
            items.Add((length, tween));
            length += tween.delay + tween.time;
        }

        // Every item begun by this time is set, in order, so the current one is set last.
        internal override void Apply(float t)
        {
            foreach (var (offset, tween) in items.Where(i => i.offset <= t))
            {
                bool ended = tween.Set(t - offset - tween.delay) || t - offset >= tween.delay + tween.time;
                if (ended && !tween.done) { tween.done = true; tween.onComplete?.Invoke(); }
            }
        }
    }

    public class TweenParms
    {
        internal List<(string name, object value)> props = new List<(string, object)>();
        internal EaseType ease = EaseType.EaseOutQuad;
        internal float delay;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string propertyName, object endValue) { props.Add((propertyName, endValue)); return this; }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType;
        public SequenceParms Loops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
    }

    public static class HOTween
    {
        internal static List<ABSTweenComponent> running = new List<ABSTweenComponent>();
        static Driver driver;

        class Driver : MonoBehaviour
        {
            void Update() { foreach (ABSTweenComponent t in running.ToList()) if (running.Contains(t) && !t.Update(Time.deltaTime)) running.Remove(t); }
            void OnDestroy() => running.Clear();
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (driver == null)
            {
                driver = new GameObject("HOTween").AddComponent<Driver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            running.Add(tween);
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var tween = new Tweener { target = target, time = duration, ease = parms.ease, delay = parms.delay, onComplete = parms.onComplete };
            foreach (var (name, value) in parms.props)
                tween.props.Add(((MemberInfo)target.GetType().GetProperty(name, all) ?? target.GetType().GetField(name, all), null, value));
            Add(tween);
            return tween;
        }

        // Running tweens that will end by themselves (endless loops left out).
        public static int TotTweens() => running.Count(t => t.loops >= 0);
    }
}
