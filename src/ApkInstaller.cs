/*
 * Checks a remote version config at startup and, when its latest_version differs from the running
 * build, offers an update. The update downloads a Windows installer to the temp cache, launches it
 * with silent flags and quits. Start calls OnBtnCheckForUpdate, whose coroutine fills config;
 * updateButton appears only after that, and OnBtnUpdateNow reads config.exe_url. Failures go
 * through ExeUpdateFailed and OnAppInstallFailed, which show a toast and reset the UI and
 * isDownloading through SetInitData. An Android path that downloads an APK and passes it to a Java
 * helper class also lives here.
 */
using GaldaTor.UI;

using Newtonsoft.Json;

using System.Collections;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shape of the version JSON. Newtonsoft maps keys to these fields by name, so the server's keys
/// must match them exactly; a missing key leaves its field null.
/// </summary>
[System.Serializable]
public class VersionConfig
{
    public string latest_version;
    public string apk_url;
    public string exe_url;
}


public class ApkInstaller : MonoBehaviour
{

    /// <summary>
    /// Shown only when CheckForUpdate finds a differing version string, and hidden when the
    /// versions match.
    /// </summary>
    [Space]
    [SerializeField] GameObject rootObject;

    [SerializeField] GameObject loadingScreen;

    [SerializeField] Text currentVersionText;
    [SerializeField] Text updateStatusText;

    [SerializeField] Button checkForUpdateButton;
    [SerializeField] Button updateButton;

    [SerializeField] GameObject downloadProgressObject;
    /// <summary>
    /// Its x scale is the download fraction, from 0 to 1; SetInitData puts it back to 0.
    /// </summary>
    [SerializeField] RectTransform downloadProgressBar;
    [SerializeField] Text downloadProgressValue;

    [SerializeField] RectTransform appInstallErrorToastObject;
    [SerializeField] Text appInstallErrorToastText;

    /// <summary>
    /// Filled by CheckForUpdate and null until a check succeeds, which is also the only point where
    /// updateButton is turned on.
    /// </summary>
    VersionConfig config;

    /// <summary>
    /// Stops a second OnBtnUpdateNow while a download runs. Only SetInitData clears it, so after a
    /// successful download it stays set until the app quits.
    /// </summary>
    bool isDownloading;

    /// <summary>
    /// Awake resets all UI before Start launches the first check, so the loading screen that check
    /// shows is not hidden again.
    /// </summary>
    private void Awake()
    {
        SetInitData();
        HideToast();
    }

    void SetInitData()
    {
        isDownloading = false;
        currentVersionText.text = Application.version;
        loadingScreen.SetActive(false);
        updateButton.gameObject.SetActive(false);
        updateStatusText.text = "";
        downloadProgressObject.gameObject.SetActive(false);
        downloadProgressValue.text = "";
        downloadProgressBar.localScale = new Vector3(0, 1, 1);
    }

    void Start()
    {
        OnBtnCheckForUpdate();
    }

    /// <summary>
    /// Hands HideToast to Wait with 4 but resets the rest of the UI at once, so the toast stays up
    /// while buttons and progress return to idle.
    /// </summary>
    public void OnAppInstallFailed(string message)
    {
        Debug.Log("APK install failed: " + message);
        ShowToast(message);
        this.Wait(4, () =>
        {
            HideToast();
        });
        SetInitData();
    }

    void ShowToast(string message)
    {
        appInstallErrorToastObject.gameObject.SetActive(true);
        appInstallErrorToastText.text = message;
    }

    void HideToast()
    {
        appInstallErrorToastObject.gameObject.SetActive(false);
        appInstallErrorToastText.text = "";
    }


    public void OnBtnCheckForUpdate()
    {
        updateStatusText.text = "";

        loadingScreen.SetActive(true);
        updateButton.gameObject.SetActive(false);
        StartCoroutine(CheckForUpdate());
    }

    IEnumerator CheckForUpdate()
    {
        string currentVersion = Application.version;


        using UnityWebRequest request = UnityWebRequest.Get(Globe.versionCheckUrl);
        yield return request.SendWebRequest();

        // Network or HTTP errors end here quietly: the loading screen goes away, with no status
        // text and no scene load.
        if (request.error != null)
        {
            loadingScreen.SetActive(false);
            updateButton.gameObject.SetActive(false);
            yield break;
        }

        if (request.result == UnityWebRequest.Result.Success)
        {
            loadingScreen.SetActive(false);
            var json = request.downloadHandler.text;
            Debug.Log(json);
            config = JsonConvert.DeserializeObject<VersionConfig>(json);


            Debug.Log(config.latest_version + " :: " + currentVersion);
            // Plain string inequality, so any difference counts as an update, older or newer.
            // Server "1.0.3" with local "1.0.2" shows the button, while "1.0.3" with "1.0.3" loads
            // MainMenu.
            var isUpdate = config.latest_version != currentVersion;

            rootObject.SetActive(isUpdate);

            if (isUpdate)
            {
                Debug.Log("update available");
                updateStatusText.text = $"Update available!<size=20>\nNew version: {config.latest_version}</size>";
                updateButton.gameObject.SetActive(true);
            }
            else
            {
                updateStatusText.text = "No updates available.";
                // Loaded additively, so this scene stays loaded under MainMenu.
                MainController.Instance.LoadScene("MainMenu", LoadSceneMode.Additive);
            }


        }
        else
        {
            Debug.LogError("Failed to fetch update config.");
        }

    }


    public void OnBtnUpdateNow()
    {
        print("UPDATE button clicked");
        if (isDownloading)
        {
            Debug.Log("Already downloading an update.");
            return;
        }

        // Set before the coroutine starts, so a repeat click in the same frame is rejected too.
        isDownloading = true;

        downloadProgressObject.gameObject.SetActive(true);
        updateStatusText.text = "Downloading update...";
        loadingScreen.SetActive(true);
        updateButton.gameObject.SetActive(false);

        // config is non-null here because updateButton is only shown after CheckForUpdate sets it.
        StartCoroutine(DownloadAndInstallExe(config.exe_url));
    }

    IEnumerator DownloadAndInstallExe(string exeUrl)
    {
        if (string.IsNullOrEmpty(exeUrl))
        {
            ExeUpdateFailed("Update link missing (exe_url)");
            yield break;
        }

        // Fixed file name under the temporary cache path; the same path is used for the download
        // and for Process.Start.
        var setupPath = Path.Combine(Application.temporaryCachePath, "GaldatorSuper_Update.exe");

        using var download = UnityWebRequest.Get(exeUrl);
        // removeFileOnAbort deletes the partly written file if the request is aborted.
        download.downloadHandler = new DownloadHandlerFile(setupPath) { removeFileOnAbort = true };
        // Not yielded on; the loop below polls isDone each frame so progress can be drawn.
        download.SendWebRequest();

        while (!download.isDone)
        {
            // progress runs from 0 to 1: a value of 0.437 shows "43.7%" and scales the bar to
            // 0.437 of its width.
            var progress = download.downloadProgress;
            downloadProgressValue.text = $"{progress * 100f:F1}%";
            downloadProgressBar.localScale = new Vector3(progress, 1, 1);
            yield return null;
        }

        if (download.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Update download failed: " + download.error);
            ExeUpdateFailed("Update download failed. Please try again.");
            yield break;
        }

        // The loop exits as soon as isDone, so the last drawn frame may be under 100%; the full
        // values are set here explicitly.
        updateStatusText.text = "Installing update...";
        downloadProgressValue.text = "100.0%";
        downloadProgressBar.localScale = Vector3.one;
        Debug.Log("Update downloaded to: " + setupPath);

        try
        {
            // Silent installer flags (Inno Setup).
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(setupPath,
                "/SILENT /SUPPRESSMSGBOXES /CLOSEAPPLICATIONS /NORESTART")
            {
                UseShellExecute = true
            });
        }
        catch (System.Exception e)
        {
            Debug.LogError("Could not start the installer: " + e.Message);
            ExeUpdateFailed("Could not start the update.");
            yield break;
        }

        // Quits right after the installer process starts, so this copy does not keep running
        // during the install.
        Application.Quit();
    }

    /// <summary>
    /// OnAppInstallFailed calls SetInitData, which hides updateButton, so the button is shown again
    /// afterwards to allow a retry.
    /// </summary>
    void ExeUpdateFailed(string message)
    {
        OnAppInstallFailed(message);
        updateButton.gameObject.SetActive(true);
    }

    IEnumerator DownloadAndInstallAPK(string apkUrl)
    {
        string apkPath = Application.persistentDataPath + "/update.apk";

        UnityWebRequest download = UnityWebRequest.Get(apkUrl);
        download.downloadHandler = new DownloadHandlerFile(apkPath);
        download.SendWebRequest();

        // Track progress
        while (!download.isDone)
        {
            float progress = download.downloadProgress;
            downloadProgressValue.text = $"{progress * 100:F1}%";
            downloadProgressBar.localScale = new Vector3(progress, 1, 1);
            yield return null;
        }

        // On failure only an error is logged; the UI and isDownloading are not reset here.
        if (download.result == UnityWebRequest.Result.Success)
        {

            updateStatusText.text = "Downloading done...";
            downloadProgressValue.text = $"{100f:F1}%";
            Debug.Log("APK downloaded to: " + apkPath);
            // InstallAPK is run through EndOfFrameCoroutine with the downloaded path.
            this.EndOfFrameCoroutine(() =>
            {
                 InstallAPK(apkPath); 
            });
        }
        else
        {
            Debug.LogError("APK download failed.");
        }
    }
    /// <summary>
    /// Calls the static Java method installAPK on the named Android class with the file path; the
    /// using block disposes the AndroidJavaClass.
    /// </summary>
    void InstallAPK(string filePath)
    {
        using (AndroidJavaClass unityClass = new AndroidJavaClass("com.dorsato.installhelper.APKInstaller"))
        {
            unityClass.CallStatic("installAPK", filePath);
        }
    }


}
