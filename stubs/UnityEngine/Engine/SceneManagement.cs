// Stand-in for Unity's UnityEngine.SceneManagement (not Unity): scenes are built by host-registered builders; loads take effect at the start of the next frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes wrap SceneData that the host's Player owns, and load and unload calls are handed to
    /// Player.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) { this.d = d; }
        public string name => d?.name;
        public int handle => d?.handle ?? 0;
        public bool isLoaded => d != null && d.loaded && !d.unloaded;
        public bool IsValid() => d != null && !d.unloaded;
        /// <summary>
        /// A default or invalid Scene gives an empty array here, whereas Unity throws an
        /// ArgumentException.
        /// </summary>
        public GameObject[] GetRootGameObjects() => d == null ? new GameObject[0] : d.roots.Where(r => !r.destroyed).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.d == b.d;
        public static bool operator !=(Scene a, Scene b) => a.d != b.d;
        public override bool Equals(object o) => o is Scene s && s.d == d;
        public override int GetHashCode() => handle;
        public override string ToString() => name ?? "";
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => Raise(sceneLoaded, h => h(s, m));
        internal static void RaiseUnloaded(Scene s) => Raise(sceneUnloaded, h => h(s));
        internal static void RaiseActiveChanged(Scene a, Scene b) => Raise(activeSceneChanged, h => h(a, b));
        static void Raise<T>(T handlers, System.Action<T> call) where T : System.Delegate
        {
            if (handlers == null) return;
            foreach (T h in handlers.GetInvocationList())
            {
                try { call(h); } catch (System.Exception e) { Debug.LogException(e); }
            }
        }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

        public static int sceneCount => Player.scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(Player.scenes[index]);
        public static Scene GetActiveScene() => new Scene(Player.active);
        public static Scene GetSceneByName(string name) => new Scene(Player.scenes.FirstOrDefault(s => s.name == name && !s.unloaded));

        public static void LoadScene(string sceneName) => Player.RequestLoad(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Player.RequestLoad(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Player.RequestUnload(Player.scenes.FirstOrDefault(s => s.name == sceneName && !s.unloaded && !s.unloadRequested));
    }
}
