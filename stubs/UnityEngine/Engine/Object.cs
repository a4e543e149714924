// Stand-in for Unity's UnityEngine.Object (not Unity): names, instance ids, fake null after Destroy, Destroy/DontDestroyOnLoad, Instantiate (deep copy), Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        static int nextId;
        readonly int instanceId = System.Threading.Interlocked.Decrement(ref nextId);
        string objName = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v ?? "";
        public int GetInstanceID() => instanceId;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y) { bool a = IsNull(x), b = IsNull(y); return a || b ? a && b : ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

        // ---------- destruction ----------
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Player.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Player.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.MoveRootToScene(Player.DdolScene);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);

        static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? at)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var cloner = new Cloner();
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Cloner.NewInstance(original.GetType());
                cloner.map[original] = copy;
                cloner.CopyFields(original, copy, typeof(Object));
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Player.InitScriptableObject(so);
                return copy;
            }
            var root = cloner.CreateTree(srcGo, null);
            root.name = srcGo.name + "(Clone)";
            cloner.CopyAll();
            var st = srcGo.transform; var rt = root.transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
                if (worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }
            }
            else { rt.localPosition = st.position; rt.localRotation = st.rotation; }
            if (at != null) { rt.position = at.Value.pos; rt.rotation = at.Value.rot; }
            root.activeSelfField = srcGo.activeSelf;
            Player.Refresh(root);
            return (Object)cloner.map[original];
        }

        // ---------- finding ----------
        static IEnumerable<Object> FindAll(Type t, bool includeInactive)
        {
            foreach (var go in Player.AllObjects)
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in Player.ScriptableObjects.ToList()) if (!so.destroyed && t.IsInstanceOfType(so)) yield return so;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T), false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(false);
    }

    /// <summary>Deep copy of a GameObject hierarchy: components and their fields, with references into the copy remapped.</summary>
    internal sealed class Cloner
    {
        internal readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<(Component src, Component dst)> pairs = new List<(Component, Component)>();
        static readonly object Skip = new object();
        static readonly HashSet<Type> EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        internal GameObject CreateTree(GameObject src, Transform parent)
        {
            var dst = GameObject.CreateDetached(src.name, src.transform is RectTransform, parent);
            if (parent == null) dst.activeSelfField = false; else dst.activeSelfField = src.activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)NewInstance(c.GetType());
                dst.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children.ToList()) CreateTree(child.gameObject, dst.transform);
            return dst;
        }

        internal void CopyAll()
        {
            foreach (var (s, d) in pairs)
            {
                CopyFields(s, d, null);
                if (s is Behaviour sb && d is Behaviour db) db.enabledField = sb.enabledField;
            }
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>
        /// Every instance field is copied, private and readonly ones included, unless it is marked
        /// NonSerialized. Unity's Instantiate copies only serialized fields (public or
        /// SerializeField), so other private fields keep the values their constructor gave them.
        /// </summary>
        internal void CopyFields(object src, object dst, Type stopAt)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != stopAt && !EngineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    var v = CloneValue(f.GetValue(src));
                    if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
                }
        }

        static bool IsSystem(Type t)
        {
            var n = t.Assembly.GetName().Name ?? "";
            return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("Newtonsoft") || n == "netstandard" || n == "mscorlib";
        }

        object CloneValue(object v)
        {
            // A null field stays null here. Unity's serializer turns a null field of a plain
            // Serializable class into a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Delegate || v is MemberInfo) return Skip;
            if (t.IsValueType)
            {
                if (IsSystem(t)) return v;
                object box = v; CopyFields(v, box, null); return box;
            }
            // Through map, two fields that share one object still share one copy. Unity's
            // serializer copies plain Serializable classes by value, so those two fields would end
            // up holding two separate objects.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) { var e = CloneValue(a.GetValue(i)); if (!ReferenceEquals(e, Skip)) na.SetValue(e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) { var c = CloneValue(e); nl.Add(ReferenceEquals(c, Skip) ? null : c); }
                return nl;
            }
            if (v is Events.UnityEventBase ev)
            {
                var ne = (Events.UnityEventBase)NewInstance(t);
                map[v] = ne;
                ne.CopyPersistentFrom(ev, x => x != null && map.TryGetValue(x, out var r) ? (Object)r : x);
                return ne;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t))
            {
                var n = NewInstance(t);
                map[v] = n;
                CopyFields(v, n, null);
                return n;
            }
            return Skip;
        }
    }
}
