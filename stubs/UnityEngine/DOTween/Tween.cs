// Stand-in for DOTween's DG.Tweening core (not DOTween): Tween, Tweener, TweenerCore and Sequence that interpolate each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, position;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, killed, completed, started, sequenced;
        internal UnityEngine.Object target;
        int stepsDone;
                public TweenCallback onComplete, onUpdate, onStepComplete;

        internal Tween() { DOTween.Add(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetDestroyed => target is object && target == null;

        internal virtual void Startup() { }
        internal abstract void Apply(float eased, int loop);

        // Moves the tween to pos seconds after its creation, firing its callbacks.
        internal void Goto(float pos)
        {
            if (killed || completed) return;
            position = pos;
            if (!started) { started = true; Startup(); }
            bool end = loops >= 0 && pos >= duration * loops;
            int loop; float inLoop;
            if (end) { loop = Math.Max(0, loops - 1); inLoop = duration; }
            else if (duration <= 0) { loop = 0; inLoop = 0; }
            else { loop = (int)(pos / duration); inLoop = pos - loop * duration; }
            float t = duration <= 0 ? 1f : Math.Clamp(inLoop / duration, 0f, 1f);
            Apply(EaseCurves.Evaluate(ease, t), loop);
            onUpdate?.Invoke();
            int steps = end ? Math.Max(1, loops) : loop;
            while (stepsDone < steps && !killed) { stepsDone++; onStepComplete?.Invoke(); }
            if (end && !killed) { completed = true; onComplete?.Invoke(); }
        }

        internal void Rewind() { completed = false; stepsDone = 0; position = 0; }

        internal void DoKill(bool complete)
        {
            if (killed) return;
            if (complete && !completed && loops >= 0) Goto(FullDuration);
            killed = true;
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween { }


    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();
        float lastStart;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        internal Sequence Insert(float at, Tween t)
        {
            if (t == null || t.sequenced || t.killed) return this;
            DOTween.Remove(t);
            t.sequenced = true;
            if (t.loops < 0) t.loops = 1;
            items.Add((t, at));
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal Sequence Append(Tween t) { return Insert(duration, t); }
        internal Sequence AppendInterval(float interval) { duration += Math.Max(0, interval); return this; }

        internal override void Apply(float eased, int loop)
        {
            if (loop != lastLoop)
            {
                foreach (var it in items) { it.tween.Goto(it.tween.FullDuration); it.tween.Rewind(); }
                lastLoop = loop;
            }
            float local = eased * duration;
            foreach (var it in items)
                if (local >= it.at) it.tween.Goto(local - it.at);
        }
    }

    /// <summary>
    /// Unlike DOTween's TweenerCore, this one has no changeValue or plugOptions field and no
    /// plugin; values come from the read and lerp functions passed to its constructor.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        readonly Func<T1, T2> read;
        readonly Func<T2, T2, float, T1> lerp;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2> read, Func<T2, T2, float, T1> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue;
            this.duration = Math.Max(0, duration); this.read = read; this.lerp = lerp;
        }

        internal override void Startup() { startValue = read(getter()); }

        internal override void Apply(float eased, int loop)
        {
            if (TargetDestroyed) { DoKill(false); return; }
            setter(lerp(startValue, endValue, eased));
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
    public struct NoOptions { }
    /// <summary>
    /// An empty struct in this stub, while DOTween's FloatOptions carries a snapping setting;
    /// VectorOptions below is empty too, unlike DOTween's, which holds an axis constraint and
    /// snapping.
    /// </summary>
    public struct FloatOptions { }
    public struct VectorOptions { }
}
