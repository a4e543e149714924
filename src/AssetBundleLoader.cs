/*
 * Downloads asset bundles listed in a BundleWrapper, running one coroutine per bundle. The
 * "sharedassets" bundle is always fetched first unless MainController already holds it under that
 * key. Each download gets up to maxRetries attempts with a 1.5-second pause between them, reports
 * progress through the UI controller, and uses Unity's versioned cache when the bundle's caching
 * flag is set. On success the bundle is recorded in MainController.loadedBundles and, for scene
 * bundles, its first scene is loaded. If the last attempt also fails,
 * MainController.BundleLoadFailed is called instead.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

using GaldaTor.UI;

public class AssetBundleLoader : MonoBehaviour
{
    [Header("Retry Settings")]
    public int maxRetries = 3;

    public static AssetBundleLoader instance;
    GaldaTor.UI.UIController uiController;

    /// <summary>
    /// The first instance becomes the static instance, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        uiController = GaldaTor.UI.UIController.Instance;
    }

    /// <summary>
    /// The game bundle is requested only from the shared bundle's callback, so it starts after that
    /// download succeeded. The shared bundle is loaded with isScene false, so it never loads a
    /// scene.
    /// </summary>
    public void LoadGameWithSharedAssets(BundleWrapper bundleWrapper, string gameBundleKey, System.Action callback, bool isScene, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        // Step 1: Load sharedassets first
        if (!MainController.Instance.loadedBundles.ContainsKey("sharedassets"))
        {
            LoadAssetBundle(bundleWrapper, "sharedassets", () =>
            {
                // Step 2: Load the actual game bundle after sharedassets
                LoadAssetBundle(bundleWrapper, gameBundleKey, callback, isScene, loadSceneMode);
            }, false);
        }
        else
        {
            // Step 2: Load the actual game bundle directly if sharedassets already loaded
            LoadAssetBundle(bundleWrapper, gameBundleKey, callback, isScene, loadSceneMode);
        }
    }

    void LoadAssetBundle(BundleWrapper bundleWrapper, string bundleKey, System.Action callback, bool isScene, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        StartCoroutine(LoadBundle(bundleWrapper, bundleKey, callback, isScene, loadSceneMode));
    }
    private IEnumerator LoadBundle(BundleWrapper bundleWrapper, string bundleKey, System.Action callback, bool isScene, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        if (bundleWrapper == null || bundleWrapper.bundles == null || !bundleWrapper.bundles.ContainsKey(bundleKey))
        {
            Debug.Log("Invalid or missing bundle info.");
            yield break;
        }

        var bundleInfo = bundleWrapper.bundles[bundleKey];
        // The bundle's integer version becomes the first part of the cache hash. Version 7 gives
        // Hash128(7,0,0,0), and raising the number makes Unity treat the bundle as a new cache
        // entry.
        Hash128 versionHash = new Hash128((uint)bundleInfo.version, 0, 0, 0);

        Debug.Log("Cache Path: " + Caching.defaultCache.path);

        UnityWebRequest bundleRequest = null;
        bool isDone = false;
        int attempt = 0;

        // With maxRetries at 3 there are at most three attempts. A value of 0 or less makes no
        // attempt and goes straight to the failure branch.
        while (!isDone && attempt < maxRetries)
        {
            attempt++;
            Debug.Log($"Downloading bundle (attempt {attempt})...");

            if (bundleInfo.doCaching)
            {
                if (Caching.IsVersionCached(bundleInfo.url, versionHash))
                {
                    Debug.Log("[Cache] Bundle '" + bundleKey + "' is already cached.");
                }
                else
                {
                    Debug.Log("[Cache] Bundle '" + bundleKey + "' not cached, downloading...");
                    // The progress display is shown only when caching is on and this version is
                    // not yet cached.
                    uiController.ShowProgress(uiController.OnProgressUpdate, 0);
                }

                // A CRC of 0 tells Unity to skip the CRC check on the downloaded bundle.
                bundleRequest = UnityWebRequestAssetBundle.GetAssetBundle(bundleInfo.url, versionHash, 0);
            }
            else
            {
                Debug.Log("[No Cache] Forcing fresh download of '" + bundleKey + "'");
                bundleRequest = UnityWebRequestAssetBundle.GetAssetBundle(bundleInfo.url);
            }

            bundleRequest.SendWebRequest();

            // The loop polls once per frame, passing the download progress (0 to 1) to the UI
            // controller's progress callback.
            while (!bundleRequest.isDone)
            {
                float progress = bundleRequest.downloadProgress;
                uiController.onProgressUpdate?.Invoke(progress);
                yield return null;
            }

            if (bundleRequest.result == UnityWebRequest.Result.Success)
            {
                isDone = true;
            }
            else
            {
                Debug.LogWarning("Download failed: " + bundleRequest.error);
                // The failed request is disposed before the next attempt creates a new one.
                bundleRequest.Dispose();
                yield return new WaitForSeconds(1.5f); // Wait before retry
            }
        }

        if (!isDone)
        {
            Debug.Log("Failed after multiple attempts.");
            uiController.HideProgress();
            MainController.Instance.BundleLoadFailed();
            yield break;
        }

        uiController.HideProgress();
        // The callback runs before the bundle is read from the request, stored and its scene
        // loaded. For the shared bundle, this is the point where the game bundle's download
        // starts.
        callback?.Invoke();

        AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(bundleRequest);
        Debug.Log("Loaded bundle: " + bundle.name);

        // An existing entry under the same key is kept, not replaced.
        if (!MainController.Instance.loadedBundles.ContainsKey(bundleKey))
        {
            MainController.Instance.loadedBundles[bundleKey] = bundle;
        }

        bundleRequest.Dispose();

        // Load scene if needed
        string[] scenePaths = bundle.GetAllScenePaths();
        // Only the first scene path is used. With isScene false or no scenes in the bundle, the
        // bundle just stays loaded.
        if (isScene && scenePaths.Length > 0)
        {
            string sceneName = Path.GetFileNameWithoutExtension(scenePaths[0]);
            Debug.Log("Loading scene: " + sceneName);
            SceneManager.LoadScene(sceneName, loadSceneMode);
        }
    }


}


/// <summary>
/// Maps a bundle key, such as "sharedassets", to its download URL, its version and its caching
/// flag.
/// </summary>
[Serializable]
public class BundleWrapper
{
    public Dictionary<string, BundleInfo> bundles;
}

[Serializable]
public class BundleInfo
{
    public string url;
    public int version;
    public string hash;
    public bool doCaching;
}

[Serializable]
public class BundleManifest
{
    public Dictionary<string, BundleInfo> bundles;  // key = bundle name, value = info
}
