// Stand-in for DOTween (DG.Tweening): linear Transform tweens advanced once per engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal Action<Vector3> set;
        TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Returns true when the tween has ended.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < duration)
            {
                set(from + (to - from) * (elapsed / duration));
                return false;
            }
            set(to);
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        // Runs once, when the first tween is made.
        static ShortcutExtensions()
        {
            EngineHost.AfterUpdate += Step;
        }

        static Tweener Add(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            Tweener t = new Tweener { target = target, from = from, to = to, duration = duration, set = set };
            tweens.Add(t);
            return t;
        }

        static void Step()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.target == null || t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return MoveX(target, endValue, duration, () => target.position, v => target.position = v);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return MoveX(target, endValue, duration, () => target.localPosition, v => target.localPosition = v);
        }

        // Moves only x, leaving y and z as they are at each step.
        static Tweener MoveX(Transform target, float endValue, float duration, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 p = get();
            return Add(target, p, new Vector3(endValue, p.y, p.z), duration, v =>
            {
                Vector3 q = get();
                q.x = v.x;
                set(q);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Add(target, target.localScale, new Vector3(endValue, endValue, endValue), duration, v => target.localScale = v);
        }
    }
}
