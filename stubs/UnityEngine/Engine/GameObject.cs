// Stand-in for Unity's GameObject, Component and Behaviour (not Unity): components, activation with lifecycle calls, hierarchy searches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Has no tag, layer or static Find members, unlike Unity's GameObject.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool live;            // lifecycle state: OnEnable sent (true) / OnDisable sent (false)
        internal bool dying;           // being destroyed
        internal SceneData sceneData;  // set on root objects only
        internal SceneData bornIn;     // scene whose builder created it: no lifecycle calls until the builder returns

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            components = components ?? Type.EmptyTypes;
            Init(name, components.Any(t => t == typeof(RectTransform)), null);
            live = Player.ComputeLive(this);
            foreach (var t in components) AddComponent(t);
        }
        GameObject(bool _) { }

        void Init(string n, bool rect, Transform parent)
        {
            name = n;
            bornIn = Player.building;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.go = this;
            this.components.Add(transformField);
            if (parent == null) MoveRootToScene(Player.SceneForNewRoot());
            else transformField.AttachTo(parent, -1);
        }

        internal static GameObject CreateDetached(string name, bool rect, Transform parent)
        {
            var g = new GameObject(true);
            g.Init(name, rect, parent);
            return g;
        }

        internal void MoveRootToScene(SceneData sd)
        {
            if (sceneData == sd) return;
            sceneData?.roots.Remove(this);
            sceneData = sd;
            sd.roots.Add(this);
        }

        internal GameObject Root { get { var t = transformField; while (t.parentField != null) t = t.parentField; return t.go; } }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy { get { for (var t = transformField; t != null; t = t.parentField) if (!t.go.activeSelfField) return false; return true; } }
        public Scene scene => new Scene(destroyed ? null : Root.sceneData);

        /// <summary>
        /// A destroyed object is silently ignored here, whereas Unity throws
        /// MissingReferenceException when SetActive is called on a destroyed GameObject.
        /// </summary>
        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            activeSelfField = value;
            Player.Refresh(this);
        }

        // ---------- components ----------
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            { Debug.LogError($"AddComponent: '{type}' is not a concrete Component type."); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transformField is RectTransform)) return ToRectTransform();
                return type.IsInstanceOfType(transformField) ? transformField : null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component.pendingOwner = this;
            Component c;
            try { c = (Component)Cloner.NewInstance(type); }
            catch (System.Reflection.TargetInvocationException e) { Component.pendingOwner = null; throw e.InnerException ?? e; }
            Component.pendingOwner = null;
            Attach(c);
            if (live) Player.Activate(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Player.Register(c);
        }

        RectTransform ToRectTransform()
        {
            var old = transformField;
            var rt = new RectTransform { go = this };
            rt.CopyLocal(old);
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentField = rt;
            components[components.IndexOf(old)] = rt;
            transformField = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        /// <summary>
        /// For the generic in-children lookup only forms taking includeInactive exist here; Unity's
        /// GameObject also has GetComponentInChildren&lt;T&gt;() with no argument, which searches
        /// active objects only.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var ch in transformField.children.ToList())
                foreach (var c in ch.go.InChildren(type, includeInactive)) yield return c;
        }

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = transformField; t != null; t = t.parentField)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                var c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
    }

    /// <summary>
    /// Unlike Unity's Component, this one has no GetComponents, tag or CompareTag members.
    /// </summary>
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject pendingOwner;
        internal GameObject go;
        internal bool awoken, started, enabledCalled;

        public Component() { go = pendingOwner; pendingOwner = null; }

        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
        internal virtual bool EnabledForCalls => true;

        public GameObject gameObject => go;
        public Transform transform => go?.transformField;
        public T GetComponent<T>() => go.GetComponent<T>();
        /// <summary>
        /// Unity's Component also has GetComponentInChildren&lt;T&gt;() without includeInactive;
        /// this stub offers only this form.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal override bool EnabledForCalls => enabledField;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (destroyed || go == null || !go.live || !awoken) return;
                if (value && !enabledCalled) { enabledCalled = true; Player.Call(this, Player.Msg.OnEnable); }
                else if (!value && enabledCalled) { enabledCalled = false; Player.Call(this, Player.Msg.OnDisable); }
            }
        }
        public bool isActiveAndEnabled => !destroyed && go != null && enabledField && go.activeInHierarchy;
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
    public class UnityException : Exception { public UnityException(string m) : base(m) { } }
}
