/*
 * The start of the client. Sits in the first scene ("Main") and keeps it and the Main scene's other
 * parts (socket, receiver, UI, loader, installer) alive across scene loads. It fetches the bundle
 * manifest, loads scenes (a scene listed in the manifest through the AssetBundleLoader, any other
 * directly), unloads them, and logs out on the exit dialog's "Yes". ApkInstaller's version check
 * loads MainMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour
{
    public static MainController Instance;

    [SerializeField] string bundleManifestUrl = "http://127.0.0.1:20080/bundles/manifest.json";

    public Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

    BundleWrapper manifest;
    string homeScene;
    string lastUnloadedScene;   // where to go back to when a game's bundle fails

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        homeScene = gameObject.scene.name;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        KeepHomeSceneObjects();
        StartCoroutine(FetchManifest());
    }

    // Every root object of the Main scene survives scene loads (a Single load too).
    void KeepHomeSceneObjects()
    {
        Scene home = SceneManager.GetSceneByName(homeScene);
        if (!home.IsValid()) return;
        foreach (GameObject root in home.GetRootGameObjects())
            DontDestroyOnLoad(root);
    }

    IEnumerator FetchManifest()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(bundleManifestUrl))
        {
            yield return request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                try
                {
                    manifest = JsonConvert.DeserializeObject<BundleWrapper>(request.downloadHandler.text);
                    Debug.Log("Bundle manifest: " + (manifest != null && manifest.bundles != null ? manifest.bundles.Count : 0) + " bundle(s)");
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Bundle manifest unreadable: " + e.Message);
                }
            }
            else
            {
                Debug.LogWarning("Bundle manifest not loaded (" + request.error + "); scenes load directly.");
            }
        }
    }

    public void LoadScene(string sceneName, LoadSceneMode mode)
    {
        bool inManifest = manifest != null && manifest.bundles != null && manifest.bundles.ContainsKey(sceneName);
        if (inManifest && !loadedBundles.ContainsKey(sceneName) && AssetBundleLoader.instance != null)
        {
            Debug.Log("Loading scene " + sceneName + " from its bundle");
            AssetBundleLoader.instance.LoadGameWithSharedAssets(manifest, sceneName, null, true, mode);
        }
        else
        {
            SceneManager.LoadScene(sceneName, mode);
        }
    }

    public AsyncOperation UnloadSceneAsync(string sceneName)
    {
        if (string.IsNullOrEmpty(sceneName) || !SceneManager.GetSceneByName(sceneName).isLoaded)
        {
            Debug.Log("UnloadSceneAsync: scene '" + sceneName + "' is not loaded");
            return null;
        }
        lastUnloadedScene = sceneName;
        return SceneManager.UnloadSceneAsync(sceneName);
    }

    // The loader gave up on a bundle: say so with the Main scene's connection popup and go back to
    // the scene that was left for it.
    public void BundleLoadFailed()
    {
        Debug.LogError("Game download failed. Please check the connection and try again.");
        if (InternetChecker.Instance.OnInternetLost != null) InternetChecker.Instance.OnInternetLost();
        string back = lastUnloadedScene;
        lastUnloadedScene = null;
        if (!string.IsNullOrEmpty(back) && !SceneManager.GetSceneByName(back).isLoaded)
            LoadScene(back, LoadSceneMode.Additive);
    }

    // Exit dialog "Yes": tell the server, then quit.
    public void Logout()
    {
        Receiver.isLoginSuccess = false;
        SendServerMsg.SendMsg("{\"msg\":\"logout_me\",\"session_key\":\"" + Globe.SessionKey + "\",\"CONNECTIVITY_DEVICE\":\"" + Receiver.connectDevice + "\", \"soft\":\"" + Receiver.Software + "\"}");
        Application.Quit();
    }
}
