// Stand-in for DOTween (DG.Tweening): float/int tweens, sequences of joined tweens, DOMove, DOMoveX,
// DelayedCall, eases, callbacks and DOKill, run each frame by the stand-in player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InOutCubic
    }

    public class Tween
    {
        internal float duration, elapsed;
        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal Action begin, onComplete, onUpdate;
        internal Action<float> apply;
        internal bool started, killed;

        /// <summary>Advances the tween; true once it has ended.</summary>
        internal virtual bool Tick(float dt)
        {
            if (killed) return true;
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Min(1, elapsed / duration);
            apply?.Invoke(Eased(t));
            onUpdate?.Invoke();
            if (t < 1 - 0.0001f) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();

        public Sequence Join(Tween t)
        {
            DOTween.active.Remove(t);
            children.Add(t);
            duration = Math.Max(duration, t.duration);
            return this;
        }

        /// <summary>
        /// In this stub, a sequence only runs its children, so SetEase, OnUpdate and delays set on
        /// the sequence itself do nothing. DOTween eases a sequence over its whole timeline and
        /// calls its OnUpdate.
        /// </summary>
        internal override bool Tick(float dt)
        {
            if (killed) return true;
            children.RemoveAll(c => c.Tick(dt));
            if (children.Count > 0) return false;
            killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToList())
            {
                try
                {
                    if (t.Tick(dt)) active.Remove(t);
                }
                catch (Exception e)
                {
                    active.Remove(t);
                    Engine.Log("exception: " + e);
                }
            }
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener { duration = duration, begin = () => from = getter(), apply = e => setter(from + (endValue - from) * e) });
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration) =>
            To(() => getter(), x => setter(Mathf.RoundToInt(x)), (float)endValue, duration);

        public static Sequence Sequence() => Add(new Sequence());
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback) => DOTween.Add(new Tween { duration = delay, ease = Ease.Linear, onComplete = callback });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, Action action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return DOTween.Add(new Tweener
            {
                duration = duration, target = transform, begin = () => from = transform.position,
                apply = e => transform.position = Vector3.Lerp(from, endValue, e)
            });
        }

        public static Tweener DOMoveX(this Transform transform, float endValue, float duration) =>
            DOTween.To(() => transform.position.x, x => transform.position = new Vector3(x, transform.position.y, transform.position.z), endValue, duration)
                .SetTarget(transform);

        // complete runs each tween to its end first, calling its OnComplete.
        public static int DOKill(this Component target, bool complete = false)
        {
            var killed = DOTween.active.Where(t => ReferenceEquals(t.target, target)).ToList();
            killed.ForEach(t =>
            {
                if (complete) t.Tick(float.PositiveInfinity);
                t.killed = true;
            });
            return killed.Count;
        }
    }
}
