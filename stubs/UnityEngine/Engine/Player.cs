// Stand-in for Unity's player loop (not Unity): the host-facing Player runs frames, calls the lifecycle methods, loads registered scenes and destroys objects.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal int handle, buildIndex = -1;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool loaded, building, pending, unloaded, unloadRequested, isDdol;
    }

    /// <summary>The host's handle on the engine: register scene builders, run frames, reset between tests.</summary>
    public static partial class Player
    {
        /// <summary>Raised once per frame after Update and coroutines, before LateUpdate (tweens hook here).</summary>
        public static event Action Ticked;
        /// <summary>Raised at the start of Reset, so add-ons can drop their own state.</summary>
        public static event Action Resetting;
        /// <summary>Set by Application.Quit; the host stops after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        static string dataFolder;
        /// <summary>Folder for Player.log and Application paths: GAME_DATA_DIR, else ./data; created on demand.</summary>
        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataFolder = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env);
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set { Debug.CloseLog(); dataFolder = value == null ? null : Path.GetFullPath(value); }
        }

        // ---------- scenes ----------
        static readonly Dictionary<string, (Action build, int index)> registry = new Dictionary<string, (Action, int)>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData active, building;
        static SceneData ddol;
        static int nextHandle = 1;
        static readonly List<(AsyncOperation op, Action run)> sceneOps = new List<(AsyncOperation, Action)>();

        /// <summary>Registers the builder of a scene: it creates the scene's objects (they go into that scene).</summary>
        public static void RegisterScene(string name, Action build)
        {
            registry[name] = (build, registry.TryGetValue(name, out var old) ? old.index : registry.Count);
        }

        internal static SceneData DdolScene => ddol ??= new SceneData { name = "DontDestroyOnLoad", loaded = true, isDdol = true, handle = nextHandle++ };

        internal static SceneData SceneForNewRoot()
        {
            if (building != null) return building;
            if (active != null) return active;
            var sd = new SceneData { name = "Untitled", loaded = true, handle = nextHandle++ };
            scenes.Add(sd);
            active = sd;
            return sd;
        }

        internal static void SetActive(SceneData sd)
        {
            if (active == sd) return;
            var old = active; active = sd;
            SceneManager.RaiseActiveChanged(new Scene(old), new Scene(sd));
        }

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            if (name == null || !registry.TryGetValue(name, out var reg))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var sd = new SceneData { name = name, buildIndex = reg.index, pending = true, handle = nextHandle++ };
            scenes.Add(sd);
            var op = new AsyncOperation();
            sceneOps.Add((op, () => DoLoad(sd, reg.build, mode, op)));
            return op;
        }

        internal static AsyncOperation RequestUnload(SceneData sd)
        {
            if (sd == null || sd.unloaded || sd.unloadRequested || sd.isDdol) { Debug.LogWarning("Scene to unload is invalid"); return null; }
            if (!scenes.Any(s => s != sd && !s.unloadRequested)) { Debug.LogWarning("Unloading the last loaded scene " + sd.name + " is not supported."); return null; }
            sd.unloadRequested = true;
            var op = new AsyncOperation();
            sceneOps.Add((op, () => { Unload(sd); op.MarkDone(); }));
            return op;
        }

        static void ProcessSceneOps()
        {
            foreach (var item in sceneOps.ToList())
            {
                sceneOps.Remove(item);
                item.run();
            }
        }

        static void DoLoad(SceneData sd, Action build, LoadSceneMode mode, AsyncOperation op)
        {
            if (sd.unloaded) { op.MarkDone(); return; }
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.ToList()) if (s != sd && !s.pending) Unload(s);
            sd.pending = false;
            if (mode == LoadSceneMode.Single || active == null) SetActive(sd);
            var prev = building;
            sd.building = true; building = sd;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = prev; sd.building = false; }
            sd.loaded = true;
            foreach (var r in sd.roots.ToList()) Refresh(r);
            foreach (var s in scenes.Where(x => x != sd).Append(DdolScene).ToList())
                foreach (var r in s.roots.ToList()) Refresh(r);   // objects the builder moved elsewhere
            SceneManager.RaiseLoaded(new Scene(sd), mode);
            op.MarkDone();
        }

        static void Unload(SceneData sd)
        {
            if (sd.unloaded) return;
            for (int pass = 0; pass < 5 && sd.roots.Count > 0; pass++)
                foreach (var r in sd.roots.ToList()) DestroyNow(r);
            sd.loaded = false; sd.unloaded = true;
            scenes.Remove(sd);
            if (active == sd) SetActive(scenes.FirstOrDefault(s => s.loaded));
            SceneManager.RaiseUnloaded(new Scene(sd));
        }

        /// <summary>Every live GameObject of every loaded scene (DontDestroyOnLoad included, inactive included), depth first.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                var list = new List<GameObject>();
                void Walk(GameObject g) { if (g.destroyed) return; list.Add(g); foreach (var c in g.transformField.children) Walk(c.go); }
                foreach (var sd in scenes) foreach (var r in sd.roots) Walk(r);
                if (ddol != null) foreach (var r in ddol.roots) Walk(r);
                return list;
            }
        }

        // ---------- lifecycle ----------
        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }
        static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] MsgNames = Enum.GetNames(typeof(Msg));
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();

        static MethodInfo[] Methods(Type type)
        {
            lock (msgCache)
            {
                if (msgCache.TryGetValue(type, out var r)) return r;
                r = new MethodInfo[MsgNames.Length];
                for (int i = 0; i < r.Length; i++)
                    for (var t = type; t != null && t != typeof(Object) && r[i] == null; t = t.BaseType)
                        r[i] = t.GetMethod(MsgNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                return msgCache[type] = r;
            }
        }


        internal static void Call(Object o, Msg m)
        {
            var mi = Methods(o.GetType())[(int)m];
            if (mi == null) return;
            try { mi.Invoke(o, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, o); }
            catch (Exception e) { Debug.LogException(e, o); }
        }

        internal static void Register(Component c) { if (!(c is Transform)) behaviours.Add(c); }

        internal static bool ComputeLive(GameObject g)
        {
            if (g.destroyed || g.dying || !g.activeInHierarchy) return false;
            for (var t = g.transformField; t != null; t = t.parentField) if (t.go.bornIn != null && t.go.bornIn.building) return false;
            var sd = g.Root.sceneData;
            return sd != null && !sd.building && !sd.unloaded;
        }

        /// <summary>Brings the lifecycle state of g's subtree in line with activeInHierarchy (Awake/OnEnable or OnDisable).</summary>
        internal static void Refresh(GameObject g)
        {
            if ((object)g == null || g.destroyed) return;
            bool now = ComputeLive(g);
            if (now != g.live)
            {
                g.live = now;
                foreach (var c in g.components.ToList())
                {
                    if (g.live != now) break;
                    if (c.destroyed) continue;
                    if (now) Activate(c); else Deactivate(c);
                }
            }
            foreach (var ch in g.transformField.children.ToList())
                if (ch.parentField == g.transformField) Refresh(ch.go);
        }

        internal static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, Msg.Awake);
                if (c.destroyed || !c.go.live) return;
            }
            if (c.EnabledForCalls && !c.enabledCalled) { c.enabledCalled = true; Call(c, Msg.OnEnable); }
        }

        static void Deactivate(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, Msg.OnDisable); }
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void InitScriptableObject(ScriptableObject so)
        {
            ScriptableObjects.Add(so);
            Call(so, Msg.Awake);
            so.enabledCalled = true;
            Call(so, Msg.OnEnable);
        }

        // ---------- destruction ----------
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static void QueueDestroy(Object o, float delay) => destroyQueue.Add((o, Time.timeD + Math.Max(0, delay)));

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = destroyQueue.Where(d => Time.timeD + 1e-5 >= d.at).ToList();
                if (due.Count == 0) break;
                foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    if (g.dying) return;
                    SetDying(g);
                    Refresh(g);
                    SendDestroy(g);
                    var t = g.transformField;
                    if (t.parentField != null) { t.parentField.children.Remove(t); t.parentField = null; }
                    else { g.sceneData?.roots.Remove(g); g.sceneData = null; }
                    MarkDestroyed(g);
                    break;
                case Transform _:
                    break;
                case Component c:
                    if (c.enabledCalled) { c.enabledCalled = false; Call(c, Msg.OnDisable); }
                    if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
                    if (c.awoken) Call(c, Msg.OnDestroy);
                    c.go?.components.Remove(c);
                    c.destroyed = true;
                    break;
                case ScriptableObject so:
                    if (so.enabledCalled) { so.enabledCalled = false; Call(so, Msg.OnDisable); }
                    Call(so, Msg.OnDestroy);
                    ScriptableObjects.Remove(so);
                    so.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void SetDying(GameObject g) { g.dying = true; foreach (var ch in g.transformField.children) SetDying(ch.go); }
        static void SendDestroy(GameObject g)
        {
            foreach (var c in g.components.ToList()) if (c.awoken && !c.destroyed) Call(c, Msg.OnDestroy);
            foreach (var ch in g.transformField.children.ToList()) SendDestroy(ch.go);
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true; g.live = false;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { StopCoroutines(mb); invokes.RemoveAll(i => i.owner == mb); }
            }
            foreach (var ch in g.transformField.children) MarkDestroyed(ch.go);
        }

        // ---------- frames ----------
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback cb, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            /// <summary>
            /// Runs the callback at once on whichever thread calls it. Unity's
            /// UnitySynchronizationContext does that only on the main thread; from any other thread
            /// it queues the work and blocks until the main thread has run it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            internal void RunPending()
            {
                int n = queue.Count;
                while (n-- > 0 && queue.TryDequeue(out var w))
                {
                    try { w.cb(w.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
        static MainThreadContext syncCtx = new MainThreadContext();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameReal = -1;
        static bool inFrame, quitSent;
        internal static double RealTime => clock.Elapsed.TotalSeconds;


        /// <summary>One frame with delta = real time since the previous frame, capped at 0.1 s.</summary>
        public static void Frame()
        {
            double now = RealTime;
            float dt = lastFrameReal < 0 ? 0.02f : (float)Math.Min(now - lastFrameReal, 0.1);
            lastFrameReal = now;
            Step(dt);
        }

        /// <summary>One frame with the given (unscaled) delta: scene loads, Start, Update, Invoke, coroutines, Ticked, LateUpdate, end of frame, destroys.</summary>
        public static void Step(float dt)
        {
            if (inFrame) throw new InvalidOperationException("Player.Step cannot be called from inside a frame.");
            inFrame = true;
            var prevCtx = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(syncCtx);
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                ProcessSceneOps();
                RunStarts();
                foreach (var c in behaviours.ToList()) if (CanUpdate(c)) Call(c, Msg.Update);
                RunInvokes();
                RunCoroutines(false);
                syncCtx.RunPending();
                var ticked = Ticked;
                if (ticked != null)
                    foreach (Action a in ticked.GetInvocationList())
                    {
                        try { a(); } catch (Exception e) { Debug.LogException(e); }
                    }
                foreach (var c in behaviours.ToList()) if (CanUpdate(c)) Call(c, Msg.LateUpdate);
                RunCoroutines(true);
                ProcessDestroys();
                behaviours.RemoveAll(c => c.destroyed);
                if (QuitRequested && !quitSent)
                {
                    quitSent = true;
                    foreach (var c in behaviours.ToList()) if (!c.destroyed && c.go != null && c.go.live) Call(c, Msg.OnApplicationQuit);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(prevCtx);
                inFrame = false;
            }
        }

        static bool CanUpdate(Component c) => !c.destroyed && c.started && c.enabledCalled && c.go != null && c.go.live;

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var list = behaviours.Where(c => !c.started && c.enabledCalled && !c.destroyed && c.go != null && c.go.live).ToList();
                if (list.Count == 0) return;
                foreach (var c in list)
                {
                    if (c.started || !c.enabledCalled || c.destroyed || !c.go.live) continue;
                    c.started = true;
                    Call(c, Msg.Start);
                }
            }
        }

        /// <summary>Destroys every object and scene and clears registrations, Resources, Input, Time and the quit flag.</summary>
        public static void Reset()
        {
            try { Resetting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            sceneOps.Clear();
            foreach (var sd in scenes.ToList()) foreach (var r in sd.roots.ToList()) DestroyNow(r);
            if (ddol != null) foreach (var r in ddol.roots.ToList()) DestroyNow(r);
            foreach (var so in ScriptableObjects.ToList()) DestroyNow(so);
            scenes.Clear(); ddol = null; active = null; building = null;
            registry.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); ScriptableObjects.Clear();
            SceneManager.ClearEvents();
            Resources.Clear(); Input.Clear(); Time.Clear();
            QuitRequested = false; quitSent = false; lastFrameReal = -1;
            syncCtx = new MainThreadContext();
            Debug.CloseLog();
        }
    }
}
