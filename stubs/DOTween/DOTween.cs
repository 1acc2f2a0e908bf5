// Stand-in for DOTween (DG.Tweening): Transform tweens that run on the host's frame tick, in scaled time, linear.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        // Tweens that run on their own (not those appended to a sequence).
        private static readonly List<Tween> live = new List<Tween>();

        static DOTween()
        {
            Host.frameTick += Tick;
        }

        public static Sequence Sequence() { return new Sequence(); }

        // Kills every tween; no onComplete fires.
        public static void Clear(bool destroy = false) { live.Clear(); }

        public static bool IsTweening(object target)
        {
            foreach (Tween t in live)
            {
                if (t.Targets(target)) return true;
            }
            return false;
        }

        internal static void Start(Tween t) { if (!live.Contains(t)) live.Add(t); }
        internal static void Stop(Tween t) { live.Remove(t); }

        private static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in live.ToArray())
            {
                // A callback earlier this frame may have killed it.
                if (!live.Contains(t)) continue;
                if (t.Step(dt))
                {
                    live.Remove(t);
                    if (!t.killed && t.onComplete != null) t.onComplete();
                }
            }
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal bool killed;

        // Advances the tween by dt seconds; true once it has ended (completed or killed).
        internal abstract bool Step(float dt);
        internal abstract bool Targets(object target);
    }

    public class Tweener : Tween
    {
        internal enum Kind { Move, Scale, Shake }

        private readonly Transform target;
        private readonly Kind kind;
        private readonly Vector3 endValue; // the strength for a shake
        private readonly float duration;
        private readonly bool fadeOut;
        private Vector3 startValue;
        private float elapsed;
        private bool started;

        internal Tweener(Transform target, Kind kind, Vector3 endValue, float duration, bool fadeOut = false)
        {
            this.target = target;
            this.kind = kind;
            this.endValue = endValue;
            this.duration = duration;
            this.fadeOut = fadeOut;
            DOTween.Start(this);
        }

        internal override bool Targets(object t) { return ReferenceEquals(t, target); }

        internal override bool Step(float dt)
        {
            if (!target)
            {
                killed = true;
                return true;
            }
            if (!started)
            {
                started = true;
                startValue = kind == Kind.Scale ? target.localScale : target.position;
            }
            elapsed += dt;
            float p = duration > 0 ? Mathf.Min(elapsed / duration, 1f) : 1f;
            if (kind == Kind.Scale)
            {
                target.localScale = Vector3.Lerp(startValue, endValue, p);
            }
            else if (kind == Kind.Move)
            {
                target.position = Vector3.Lerp(startValue, endValue, p);
            }
            else
            {
                float f = fadeOut ? 1f - p : 1f;
                Vector3 offset = new Vector3(Shake(endValue.x), Shake(endValue.y), Shake(endValue.z)) * f;
                target.position = p >= 1f ? startValue : startValue + offset;
            }
            return p >= 1f;
        }

        private static float Shake(float strength) { return UnityEngine.Random.Range(-strength, strength); }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int current;

        public Sequence Append(Tween t)
        {
            DOTween.Stop(t);
            tweens.Add(t);
            return this;
        }

        /// <summary>
        /// A sequence here runs only once Play is called, whereas DOTween by default starts a new
        /// sequence playing on its own.
        /// </summary>
        public Sequence Play() { DOTween.Start(this); return this; }

        internal override bool Targets(object target)
        {
            for (int i = current; i < tweens.Count; i++)
            {
                if (tweens[i].Targets(target)) return true;
            }
            return false;
        }

        internal override bool Step(float dt)
        {
            if (current < tweens.Count && tweens[current].Step(dt))
            {
                Tween t = tweens[current++];
                if (t.killed)
                {
                    killed = true;
                    return true;
                }
                if (t.onComplete != null) t.onComplete();
            }
            return current >= tweens.Count;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// vibrato, randomness and snapping are ignored here: each frame takes a fresh uniform
        /// offset within ±strength per axis, where DOTween uses these arguments to shape the shake.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, Tweener.Kind.Shake, strength, duration, fadeOut);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, Tweener.Kind.Scale, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, Tweener.Kind.Scale, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// snapping is ignored here; DOTween rounds the moved values to whole numbers when it is
        /// true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, Tweener.Kind.Move, endValue, duration);
        }
    }
}
