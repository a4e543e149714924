// Stand-in for Unity's small engine services and plain components (not Unity): Time, Application, Screen, Debug (Player.log), Resources,
// JsonUtility (Unity's field rules over Newtonsoft.Json), attributes, Android bridge (logs only), RectTransformUtility, Camera, Canvas, CanvasRenderer,
// Animator, AudioSource, Sprite, Texture2D, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // deltaTime is just dt times timeScale, with no cap, whereas Unity also limits it by
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            unscaledTimeD += dt;
        }
        internal static void Clear() { timeD = unscaledTimeD = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        /// <summary>
        /// Settable here, whereas Unity's Application.version is read-only.
        /// </summary>
        public static string version { get; set; } = "1.0";

        static string Sub(string n) { var p = Path.Combine(Player.DataFolder, n); Directory.CreateDirectory(p); return p; }
        /// <summary>The data folder itself (as on Linux, where Player.log sits beside the saved data).</summary>
        public static string persistentDataPath => Player.DataFolder;
        public static string temporaryCachePath => Sub("cache");
        /// <summary>
        /// Both paths are subfolders of Player.DataFolder, created on every read, whereas in Unity
        /// dataPath is the player's own data folder beside the executable.
        /// </summary>
        public static string dataPath => Sub("Data");

        static NetworkReachability cached; static double cachedAt = -10;
        /// <summary>From the machine's network interfaces: any non-loopback interface up counts as LAN (re-read at most once a second); Player.ReachabilityOverride wins.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (Player.ReachabilityOverride is NetworkReachability o) return o;
                double now = Player.RealTime;
                if (now - cachedAt >= 1.0)
                {
                    cachedAt = now;
                    cached = NetworkReachability.NotReachable;
                    try
                    {
                        foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                            if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            { cached = NetworkReachability.ReachableViaLocalAreaNetwork; break; }
                    }
                    catch (Exception) { }
                }
                return cached;
            }
        }

        /// <summary>
        /// Only records the request in Player.QuitRequested and stops nothing itself, whereas
        /// Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => Player.QuitRequested = true;
        public static void ExternalEval(string script) => Debug.Log("Application.ExternalEval (no browser here): " + script);

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string msg, string stack, LogType type)
        {
            try { logMessageReceived?.Invoke(msg, stack, type); } catch (Exception) { }
        }
    }

    public static partial class Player
    {
        /// <summary>Host/test hook: when set, Application.internetReachability returns it instead of asking the network interfaces.</summary>
        public static NetworkReachability? ReachabilityOverride { get; set; }
    }

    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Writes to Player.log in the data folder; errors, exceptions and failed asserts also go to stderr.</summary>
    public static class Debug
    {
        static readonly object gate = new object();
        static StreamWriter log;

        internal static void CloseLog() { lock (gate) { log?.Dispose(); log = null; } }

        static void Write(LogType type, string msg, string stack = "")
        {
            string line = type == LogType.Log ? msg : $"{type}: {msg}";
            if (!string.IsNullOrEmpty(stack)) line += Environment.NewLine + stack;
            lock (gate)
            {
                try
                {
                    log ??= new StreamWriter(new FileStream(Path.Combine(Player.DataFolder, "Player.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                    log.WriteLine(line);
                }
                catch (Exception) { }
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) Console.Error.WriteLine(line);
            }
            Application.RaiseLog(msg, stack, type);
        }
        static string Str(object m) => m == null ? "Null" : m is Object o && o == null ? "null" : m.ToString();

        public static void Log(object message) => Write(LogType.Log, Str(message));
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
        public static void LogError(object message) => Write(LogType.Error, Str(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, $"{exception.GetType().FullName}: {exception.Message}", exception.StackTrace);
        /// <summary>
        /// The context argument is ignored, whereas Unity uses it to point at that object in the
        /// Editor console.
        /// </summary>
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    /// <summary>Assets the host registers by path (no file extension), loaded by path and type.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string Norm(string p) => (p ?? "").Replace('\\', '/').Trim('/');
        /// <summary>Host hook: makes an asset loadable under the given path.</summary>
        public static void Register(string path, Object asset) { assets[Norm(path)] = asset; }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(Norm(path), out var a) && a != null && systemTypeInstance.IsInstanceOfType(a) ? a : null;
        internal static void Clear() => assets.Clear();
    }

    /// <summary>Unity's JSON rules (public fields and [SerializeField] fields of [Serializable] types; no properties, dictionaries or object references), via Newtonsoft.Json.</summary>
    public static class JsonUtility
    {
        sealed class UnityRules : DefaultContractResolver
        {
            public UnityRules() { IgnoreSerializableInterface = true; IgnoreSerializableAttribute = true; }

            internal static bool Allowed(Type t, bool nested = false)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
                if (t.IsArray) return t.GetArrayRank() == 1 && !nested && Allowed(t.GetElementType(), true);
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !nested && Allowed(t.GetGenericArguments()[0], true);
                if (typeof(IDictionary).IsAssignableFrom(t) || Nullable.GetUnderlyingType(t) != null) return false;
                var asm = t.Assembly.GetName().Name ?? "";
                if (t.Assembly == typeof(object).Assembly || asm.StartsWith("System") || asm.StartsWith("Newtonsoft")) return false;
                return t.IsDefined(typeof(SerializableAttribute), false);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var chain = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                var seen = new HashSet<string>();
                var r = new List<MemberInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!Allowed(f.FieldType) || !seen.Add(f.Name)) continue;
                        r.Add(f);
                    }
                return r;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Ignored = false; p.Readable = true; p.Writable = true;
                p.Converter = null;
                p.ValueProvider = new EmptyForNull(p.ValueProvider, ((FieldInfo)member).FieldType);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }

        /// <summary>Unity writes "" for a null string and [] for a null array or list.</summary>
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner; readonly Type type;
            public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target)
            {
                var v = inner.GetValue(target);
                if (v != null) return v;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
                return null;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            Culture = System.Globalization.CultureInfo.InvariantCulture,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
            try { return JsonConvert.DeserializeObject(json, type, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    // ---------- attributes ----------
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here, so m_Type1 and m_Type2 always stay null,
        /// whereas Unity also has constructors taking two or three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // ---------- Android bridge (there is no Android here: calls are logged) ----------
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log($"AndroidJavaObject({className}) (no Android here)"); }
        public void CallStatic(string methodName, params object[] args) => Debug.Log($"AndroidJavaClass {className}.{methodName}({string.Join(", ", args ?? new object[0])}) (no Android here)");
        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the underlying Java object
        /// reference.
        /// </summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to the rect's local space (its pivot at the origin), undoing its position, rotation and scale.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            // The cam argument is ignored and the screen point is used directly as a world
            // position, which Unity does only for a null camera (a Screen Space - Overlay canvas).
            Vector3 d = Quaternion.Inverse(rect.rotation) * ((Vector3)screenPoint - rect.position);
            var s = rect.lossyScale;
            localPoint = new Vector2(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0);
            return true;
        }
    }

    // ---------- plain components and assets ----------
    public class Camera : Behaviour { }

    public sealed class Canvas : Behaviour
    {
        /// <summary>Layout is immediate here, so there is nothing to flush.</summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasRenderer : Component
    {
    }

    /// <summary>Keeps the parameters it is given (no state machine runs).</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>
        /// The trigger stays true until ResetTrigger, whereas in Unity a transition that uses a
        /// trigger also clears it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing; keeps the playing state (a non-looping clip with a length stops after it).</summary>
    public class AudioSource : Behaviour
    {
        bool playing, paused; double startedAt;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing && !paused && (loop || clip == null || clip.length <= 0 || Time.unscaledTimeD - startedAt < clip.length);
        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTimeD; }
        public void Stop() { playing = false; paused = false; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class ScriptableObject : Object
    {
        internal bool enabledCalled;
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError($"Instance of {type} couldn't be created."); return null; }
            var so = (ScriptableObject)Cloner.NewInstance(type);
            Player.InitScriptableObject(so);
            return so;
        }
    }
}
