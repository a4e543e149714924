// Stand-in for Unity's AssetBundle, Hash128, Caching and UnityWebRequestAssetBundle (not Unity). A bundle here is a small
// text file: first line "name: <bundleName>", then one scene path a line. Versioned downloads are kept in the cache folder
// (Cache/<file name from the url>/<version hash>/__data) and later read from there without HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly uint u0, u1, u2, u3;
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }
        public bool isValid => (u0 | u1 | u2 | u3) != 0;

        // 32 hex digits, byte by byte in memory order, as Unity prints it.
        public override string ToString()
        {
            var sb = new StringBuilder(32);
            foreach (var u in new[] { u0, u1, u2, u3 })
                foreach (var b in BitConverter.GetBytes(u)) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }


        public bool Equals(Hash128 o) { return u0 == o.u0 && u1 == o.u1 && u2 == o.u2 && u3 == o.u3; }
        public override bool Equals(object o) { return o is Hash128 h && Equals(h); }
        public override int GetHashCode() { return HashCode.Combine(u0, u1, u2, u3); }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        static AssetBundle() { Player.Resetting += () => UnloadAllAssetBundles(true); }
        string[] scenePaths = new string[0];
        bool unloaded;

        AssetBundle() { }

        // Parses bundle text; null when it is not a bundle.
        internal static AssetBundle FromText(string text)
        {
            var lines = (text ?? "").Replace("\r", "").Split('\n');
            if (lines.Length == 0 || !lines[0].StartsWith("name:")) return null;
            var b = new AssetBundle { name = lines[0].Substring(5).Trim() };
            b.scenePaths = lines.Skip(1).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            return b;
        }

        // Unity refuses a second copy of a bundle that is still loaded.
        internal static bool Register(AssetBundle b, string url)
        {
            loaded.RemoveAll(x => x == null || x.unloaded);
            if (loaded.Any(x => x.name == b.name))
            {
                Debug.LogError($"The AssetBundle '{url}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return false;
            }
            loaded.Add(b);
            return true;
        }

        public string[] GetAllScenePaths() { return (string[])scenePaths.Clone(); }

        /// <summary>
        /// The argument is ignored. Unity's Unload(true) also destroys the objects loaded from the
        /// bundle; here only the bundle is marked unloaded and taken off the loaded list.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            loaded.Remove(this);
            destroyed = true; // Unity destroys the bundle object at once
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects); loaded.Clear(); }
    }

    public struct Cache
    {
        internal Cache(string path) { this.path = path; }
        public string path { get; }
    }

    public static class Caching
    {
        public static Cache defaultCache => new Cache(Path.Combine(Application.temporaryCachePath, "Cache"));

        // Unity keys cached bundles by the url's file name (domain, path and query stripped) and the version hash.
        internal static string FileFor(string url, Hash128 hash)
        {
            string name = url ?? "";
            int q = name.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) name = name.Substring(0, q);
            name = name.Substring(name.LastIndexOf('/') + 1);
            foreach (var c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            if (name.Length == 0) name = "_";
            return Path.Combine(defaultCache.path, name, hash.ToString(), "__data");
        }

        public static bool IsVersionCached(string url, Hash128 hash) { return File.Exists(FileFor(url, hash)); }

    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return GetAssetBundle(uri, 0); }
        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle(uri, crc) };
        }
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle(uri, hash, crc) };
        }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly MemoryStream buffer = new MemoryStream();
        readonly string url, cacheFile;
        volatile string bundleText;
        AssetBundle bundle;
        bool created;

        /// <summary>
        /// The crc is ignored in this stub. Unity checks a nonzero crc against the downloaded
        /// bundle and fails the request when they differ.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc)
        {
            this.url = url;
            if (hash.isValid) cacheFile = Caching.FileFor(url, hash);
        }

        public override byte[] data => null;
        public override string text => null;

        internal override bool TryServeFromCache(string requestUrl)
        {
            if (cacheFile == null || !File.Exists(cacheFile)) return false;
            bundleText = File.ReadAllText(cacheFile);
            finished = true;
            return true;
        }

        internal override void Receive(byte[] b, int count) { buffer.Write(b, 0, count); }

        internal override string End(bool success)
        {
            finished = true;
            if (!success) return null;
            var s = Encoding.UTF8.GetString(buffer.ToArray()).TrimStart('\uFEFF');
            if (!s.StartsWith("name:"))
                return $"Failed to decompress data for the AssetBundle '{url}'.";
            bundleText = s;
            if (cacheFile != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
                var tmp = cacheFile + ".tmp";
                File.WriteAllText(tmp, s);
                File.Move(tmp, cacheFile, true);
            }
            return null;
        }

        // The loaded bundle (created on the first call, on the calling main thread); null if the request failed.
        public AssetBundle assetBundle
        {
            get
            {
                if (!created && bundleText != null)
                {
                    created = true;
                    var b = AssetBundle.FromText(bundleText);
                    if (b != null && AssetBundle.Register(b, url)) bundle = b;
                }
                return bundle;
            }
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (www == null || !www.isDone || www.result != UnityWebRequest.Result.Success) return null;
            return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
        }
    }
}
