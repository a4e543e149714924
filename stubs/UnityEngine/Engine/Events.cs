// Stand-in for Unity's UnityEngine.Events (not Unity): UnityAction delegates and UnityEvents with runtime listeners and host-added persistent (Inspector) calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class PersistentCall { internal Object target; internal string method; internal object argument; }
        readonly List<PersistentCall> persistent = new List<PersistentCall>();
        readonly List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;
        public Object GetPersistentTarget(int index) => persistent[index].target;
        public string GetPersistentMethodName(int index) => persistent[index].method;
        public void RemoveAllListeners() => runtime.Clear();

        /// <summary>Host hook standing in for an Inspector-wired call: on Invoke, calls target's public method by name
        /// (on a GameObject: its own method, else its components'), with the static argument if given.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });

        internal void CopyPersistentFrom(UnityEventBase src, Func<Object, Object> remap)
        {
            persistent.Clear();
            foreach (var p in src.persistent) persistent.Add(new PersistentCall { target = remap(p.target), method = p.method, argument = p.argument });
        }

        protected void AddCall(Delegate d) { if (d != null) runtime.Add(d); }
        protected void RemoveCall(Delegate d) { int i = runtime.LastIndexOf(d); if (i >= 0) runtime.RemoveAt(i); }
        protected IEnumerable<T> Listeners<T>() where T : Delegate => runtime.ToArray().Cast<T>();

        /// <summary>Runs the persistent calls; dynamicArgs are the event's own arguments (for methods that take them).</summary>
        protected void InvokePersistent(params object[] dynamicArgs)
        {
            foreach (var p in persistent.ToArray())
            {
                if (p.target == null || string.IsNullOrEmpty(p.method)) continue;
                bool found = TryCall(p.target, p, dynamicArgs);
                if (!found && p.target is GameObject g)
                    foreach (var c in g.components.ToArray()) if (!c.destroyed && TryCall(c, p, dynamicArgs)) found = true;
                if (!found) Debug.LogError($"UnityEvent: method '{p.method}' not found on {p.target}.");
            }
        }

        static bool TryCall(object target, PersistentCall p, object[] dyn)
        {
            var methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == p.method).ToList();
            object[] args = null; MethodInfo chosen = null;
            if (p.argument != null)
            {
                foreach (var m in methods.Where(m => m.GetParameters().Length == 1))
                {
                    var pt = m.GetParameters()[0].ParameterType;
                    if (pt.IsInstanceOfType(p.argument)) { chosen = m; args = new[] { p.argument }; break; }
                    try { args = new[] { Convert.ChangeType(p.argument, pt, System.Globalization.CultureInfo.InvariantCulture) }; chosen = m; break; } catch { }
                }
            }
            else
            {
                if (dyn.Length > 0)
                    chosen = methods.FirstOrDefault(m => { var ps = m.GetParameters(); return ps.Length == dyn.Length && ps.Select((q, i) => dyn[i] == null || q.ParameterType.IsInstanceOfType(dyn[i])).All(b => b); });
                if (chosen != null) args = dyn;
                else { chosen = methods.FirstOrDefault(m => m.GetParameters().Length == 0); args = new object[0]; }
            }
            if (chosen == null) return false;
            try { chosen.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
            return true;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var a in Listeners<UnityAction>()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only AddListener is offered for the one-argument event. Unity's UnityEvent&lt;T0&gt;
        /// also has RemoveListener, so runtime listeners here can be dropped only all at once
        /// through RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var a in Listeners<UnityAction<T0>>()) a(arg0);
        }
    }

}
