// Stands in for DOTween (DG.Tweening): tweens that move a value over game time, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these five eases exist in this stub, while DOTween defines many more.
    /// </summary>
    public enum Ease { Linear, OutSine, InCirc, InBounce, OutBounce }

    /// <summary>
    /// This stub has only Fast and FastBeyond360, while DOTween also has WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        /// <summary>
        /// Only a Vector3 overload exists here, while DOTween has one for each value type.
        /// </summary>
        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return Add(new Tweener(null, duration, () => start = getter(), f => setter(ShortcutExtensions.Lerp(start, endValue, f))));
        }

        /// <summary>
        /// Matches tweens by id only, while DOTween's Kill also kills tweens whose target is the
        /// given object.
        /// </summary>
        public static void Kill(object id, bool complete = false)
        {
            foreach (Tween t in tweens.FindAll(t => Equals(t.id, id)))
            {
                tweens.Remove(t);
                if (complete) { t.Play(t.duration); t.onComplete?.Invoke(); }
            }
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        /// <summary>Called by the engine loop once a frame; tweens made during it start on the next.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.TargetDestroyed) { tweens.Remove(t); continue; }
                try
                {
                    if (t.Step(deltaTime)) { tweens.Remove(t); t.onComplete?.Invoke(); }
                }
                catch (Exception e) { tweens.Remove(t); Debug.LogException(e); }
            }
        }

        /// <summary>Drops every tween (engine reset).</summary>
        internal static void Clear() { tweens.Clear(); }
    }

    public abstract class Tween
    {
        internal object id;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease? ease;
        internal Action onComplete;
        internal bool started;

        internal abstract bool TargetDestroyed { get; }
        internal abstract void Begin();
        /// <summary>Sets the value at a time within one loop.</summary>
        internal abstract void Goto(float time);

        /// <summary>Takes the start value on first play, then sets the value at that time.</summary>
        internal void Play(float time)
        {
            if (!started) { started = true; Begin(); }
            Goto(time);
        }

        /// <summary>Advances by dt; true when every loop is done (loops restart from the start).</summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < duration) { Play(elapsed); return false; }
            Play(duration);
            if (loops >= 0 && ++loopsDone >= loops) return true;
            elapsed = duration > 0 ? elapsed % duration : 0;
            Play(elapsed);
            return false;
        }

        internal static float Evaluate(Ease? ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                default: return t * (2 - t); // DOTween's default ease, OutQuad
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + .984375f;
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override bool TargetDestroyed => (object)target != null && target == null;
        internal override void Begin() { begin(); }
        internal override void Goto(float time) { apply(Evaluate(ease, duration > 0 ? time / duration : 1)); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() { }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add(t);
            duration += t.duration;
            return this;
        }

        internal override bool TargetDestroyed => items.Exists(t => t.TargetDestroyed);
        internal override void Begin() { }

        internal override void Goto(float time)
        {
            float at = duration > 0 ? Evaluate(ease ?? Ease.Linear, time / duration) * duration : 0;
            float offset = 0;
            foreach (Tween t in items)
            {
                if (at < offset) break;
                t.Play(Math.Min(at - offset, t.duration));
                offset += t.duration;
            }
        }
    }
}
