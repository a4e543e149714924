// Stand-in for DOTween's DOTween / DOVirtual / extension classes (not DOTween): creates tweens and runs them on Player.Ticked.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        // A host reset drops every tween without callbacks.
        static DOTween() { Player.Resetting += () => { foreach (var t in running) t.killed = true; running.Clear(); }; }

        internal static void Add(Tween t)
        {
            Player.Ticked -= Tick; // re-subscribing keeps exactly one subscription even after a Player.Reset
            Player.Ticked += Tick;
            running.Add(t);
        }

        internal static void Remove(Tween t) { running.Remove(t); }

        static void Tick()
        {
            foreach (var t in running.ToArray())
            {
                if (t.killed || t.sequenced) continue;
                if (t.TargetDestroyed) { t.DoKill(false); continue; }
                if (t.completed) continue;
                float dt = t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                t.Goto(t.position + dt);
                if (t.completed) t.DoKill(false);
            }
        }

        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }

        public static Sequence Sequence() { return new Sequence(); }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, v => v, Lerp);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, v => v,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }


        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(UnityEngine.Object target, DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> lerp = null)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, v => v, lerp ?? Lerp);
            t.target = target;
            return t;
        }

    }

    public static class DOVirtual
    {
        // Calls callback after delay seconds (every delay seconds when looped); by default ignores Time.timeScale.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStepComplete = callback;
            s.unscaled = ignoreTimeScale;
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub; in DOTween, passing true rounds the
        /// tweened position values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }





    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { return s.Append(t); }
        public static Sequence AppendInterval(this Sequence s, float interval) { return s.AppendInterval(interval); }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) { return t != null && !t.killed; }
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
    }
}
