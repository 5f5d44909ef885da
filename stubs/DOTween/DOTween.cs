// Stand-in for the DOTween plug-in: tweens of a transform's position, scale and rotation and of a
// sprite's alpha, advanced by the engine stand-in's frame loop on scaled time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these five eases exist here, against the much longer list in DOTween.
    /// </summary>
    public enum Ease { Unset, Linear, InOutSine, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public enum AxisConstraint { None, X, Y }

    public delegate void TweenCallback();

    /// <summary>Goes from the value at its start (after the delay) to the end value; OutQuad by default.</summary>
    public class Tweener
    {
        internal readonly Component target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly float duration;
        Vector3 start, end;
        VectorOptions options;
        float delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        bool started, isFrom;
        TweenCallback onComplete;
        internal bool killed;

        internal Tweener(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, AxisConstraint axis = AxisConstraint.None)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            options.axisConstraint = axis;
            TweenManager.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return this; }
        /// <summary>
        /// A loop count of -1 is not endless here, as it is in DOTween: duration times loops is
        /// negative, so the first update after the delay ends the tween at once, leaves it at end
        /// and calls OnComplete.
        /// </summary>
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener Play() { return this; }

        /// <summary>Jumps to the given value now and tweens back to the current one.</summary>
        public Tweener From()
        {
            isFrom = true;
            start = end;
            end = getter();
            Set(start);
            return this;
        }

        void Set(Vector3 value)
        {
            Vector3 v = getter();
            if (options.axisConstraint == AxisConstraint.X) v.x = value.x;
            else if (options.axisConstraint == AxisConstraint.Y) v.y = value.y;
            else v = value;
            setter(v);
        }

        internal void Update(float dt)
        {
            if (target == null)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                if (!isFrom) start = getter();
            }
            float t = elapsed - delay;
            if (t >= duration * loops)
            {
                killed = true;
                Set(loopType == LoopType.Yoyo && loops % 2 == 0 ? start : end);
                onComplete?.Invoke();
                return;
            }
            int loop = (int)(t / duration);
            float p = (t - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Set(Vector3.Lerp(start, end, Evaluate(p)));
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.OutBack:
                    float u = t - 1;
                    return 1 + 2.70158f * u * u * u + 1.70158f * u * u;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, new Vector3(0, endValue, 0), duration, AxisConstraint.Y);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens the Euler angles from the current ones.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = t.eulerAngles;
            return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, new Vector3(Near(from.x, endValue.x), Near(from.y, endValue.y), Near(from.z, endValue.z)), duration);
        }

        // The shortest way round: -15 from 0 is -15, not 345.
        static float Near(float from, float to)
        {
            float d = ((to - from) % 360 + 540) % 360 - 180;
            return from + d;
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return new Tweener(r, () => new Vector3(r.color.a, 0, 0), v => r.color = new Color(r.color.r, r.color.g, r.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }

        /// <summary>
        /// Kills the tweens of this component and of its transform; with complete, each first jumps to
        /// its end and calls its OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            // Unlike DOTween, which kills only the tweens whose target is the given object, DOKill
            // on a renderer or other component here also ends the tweens on its transform.
            return TweenManager.Kill(target, complete);
        }
    }

    /// <summary>The tween component of the editor; its settings are not played here.</summary>
    public class DOTweenAnimation : MonoBehaviour { }
}

namespace DG.Tweening.Core
{
    public static class TweenManager
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static TweenManager()
        {
            Engine.LateStep += Update;
            Engine.Restarting += tweens.Clear;
        }

        internal static void Add(Tweener tween) { tweens.Add(tween); }

        static void Update(float dt)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.killed) tween.Update(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static int Kill(Component target, bool complete)
        {
            int count = 0;
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.killed || tween.target != target && tween.target != target.transform) continue;
                if (complete) tween.Update(float.MaxValue);
                tween.killed = true;
                count++;
            }
            return count;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
    }
}
