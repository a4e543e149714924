// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (not Unity): StartCoroutine/StopCoroutine, Invoke, WaitForSeconds & co., AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{(go != null ? go.name : "?")}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            co.stack.Push(routine);
            Player.coroutines.Add(co);
            Player.StepCoroutine(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add(new Player.InvokeEntry { owner = this, method = methodName, due = Time.timeD + Math.Max(0, time) });
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;       // current yield value
        internal int waitFrame;     // frame in which it yielded
        internal double waitUntil;  // scaled time for WaitForSeconds
        internal void Stop() { done = true; stack.Clear(); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // The wait is measured against Time.unscaledTimeD, the frame's unscaled game time,
                // while Unity's WaitForSecondsRealtime measures against Time.realtimeSinceStartup.
                if (until < 0) until = Time.unscaledTimeD + waitTime;
                bool w = Time.unscaledTimeD + 1e-5 < until;
                if (!w) until = -1;
                return w;
            }
        }
        public override void Reset() { until = -1; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => !p();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitWhile(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => p();
    }

    /// <summary>
    /// Only isDone is public here; Unity's AsyncOperation also exposes progress,
    /// allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool doneField;
        internal float progressField;
        Action<AsyncOperation> completedHandlers;
        bool completedRaised;
        public virtual bool isDone => doneField;
        /// <summary>Marks the operation done (progress 1) and raises completed once.</summary>
        internal void MarkDone()
        {
            doneField = true; progressField = 1f;
            if (completedRaised) return;
            completedRaised = true;
            var h = completedHandlers; completedHandlers = null;
            if (h != null) foreach (Action<AsyncOperation> a in h.GetInvocationList()) Invoke(a);
        }
        void Invoke(Action<AsyncOperation> a) { try { a?.Invoke(this); } catch (Exception e) { Debug.LogException(e); } }
    }

    public static partial class Player
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal double due; }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (c.owner == mb) c.Stop(); }

        /// <summary>Runs a coroutine until its next yield and records what it waits for.</summary>
        internal static void StepCoroutine(Coroutine co)
        {
            while (!co.done && co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); co.Stop(); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.timeD + w.seconds;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return false;
                case Coroutine c: return c.done;
                case WaitForSeconds _: return Time.frameCount > co.waitFrame && Time.timeD + 1e-5 >= co.waitUntil;
                case AsyncOperation op: return Time.frameCount > co.waitFrame && op.isDone;
                default: return Time.frameCount > co.waitFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner == null || co.owner.go == null) { co.Stop(); continue; }
                if (!co.owner.go.activeInHierarchy) continue;
                bool ready = endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co);
                if (ready) StepCoroutine(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => Time.timeD + 1e-5 >= i.due).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) { Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called."); continue; }
                try { m.Invoke(inv.owner, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, inv.owner); }
            }
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }
}
