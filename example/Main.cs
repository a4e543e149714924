// Host side: builds the "Main" scene (the first scene: MainController and the always-present
// parts, kept across scene loads). Not part of the game.
using GaldaTor.UI;
using B = Build;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class MainScene
{
    // --webgl: the WebSocket transport instead of the TCP SocketController.
    public static bool WebGL;
    // --windows: the Receiver's Windows layout flag (_isWindow), as its Inspector would set it.
    public static bool Windows;

    public static void Build()
    {
        // InternetChecker first, so the Popup's Awake finds it instead of creating a second one.
        // MainController keeps every root of this scene across scene loads (its Start).
        B.Add<InternetChecker>("InternetChecker");
        B.Add<MainController>("MainController");
        B.Add<DataHandler>("DataHandler");
        B.Add<SceneLoader>("SceneLoader");
        if (WebGL)
        {
            Globe.SocketIp = "ws://127.0.0.1:20080/ws";
            B.Add<WebSocketControllerForWEBGL>("WebSocketController");
        }
        else B.Add<SocketController>("SocketController");
        B.Add<Receiver>("Receiver").Set("_soft", "UNITY").Set("_isWebGL", WebGL).Set("_isWindow", Windows);

        var events = B.Add<EventSystem>("EventSystem");
        events.gameObject.AddComponent<EventSystemAutoKiller>();

        var indicator = B.Image("ConnectionIndicator", null);
        indicator.gameObject.AddComponent<ConnectionIndicator>()
            .Set("connectedSprite", B.Sprite("connected")).Set("disconnectedSprite", B.Sprite("disconnected"));

        BuildUI();
        B.Add<AssetBundleLoader>("AssetBundleLoader");   // after the UI: its Awake takes UIController.Instance
        BuildApkInstaller();
    }

    static void BuildUI()
    {
        var ui = B.Add<UIController>("UI");
        var t = ui.transform;

        var progress = B.Add<Progress>("Progress", t);
        var progressPanel = B.Obj("ProgressPanel", progress.transform, false);
        progress.rootObject = progressPanel;
        progress.Set("progressValueText", B.Text("ProgressValue", progressPanel.transform, "0.00%"));

        var loading = B.Add<Loading>("Loading", t);
        loading.rootObject = B.Obj("LoadingPanel", loading.transform, false);
        B.Text("LoadingText", loading.rootObject.transform, "Loading...");

        var popup = B.Add<Popup>("Popup", t);
        popup.rootObject = B.Obj("NoInternetPanel", popup.transform, false);
        B.Text("NoInternetText", popup.rootObject.transform, "No internet connection");
        B.Button("ReconnectButton", popup.rootObject.transform, popup, "OnReconnectClicked");

        var exit = B.Add<ExitGame>("ExitGame", t);
        exit.rootObject = B.Obj("ExitPanel", exit.transform, false);
        B.Text("ExitText", exit.rootObject.transform, "Do you want to exit?");
        B.Button("ExitYes", exit.rootObject.transform, exit, "ExitYes");
        B.Button("ExitNo", exit.rootObject.transform, exit, "ExitNo");

        ui.Set("progress", progress).Set("loading", loading).Set("noInternetPopup", popup).Set("exitGame", exit);
    }

    static void BuildApkInstaller()
    {
        var apk = B.Add<ApkInstaller>("ApkInstaller");
        var screen = B.Obj("UpdateScreen", apk.transform).transform;
        var progress = B.Obj("DownloadProgress", screen, false);
        var toast = B.Obj("UpdateErrorToast", screen, false);
        apk.Set("rootObject", screen.gameObject)
           .Set("loadingScreen", B.Obj("UpdateLoading", screen, false))
           .Set("currentVersionText", B.Text("CurrentVersion", screen))
           .Set("updateStatusText", B.Text("UpdateStatus", screen))
           .Set("checkForUpdateButton", B.Button("CheckForUpdateButton", screen, apk, "OnBtnCheckForUpdate"))
           .Set("updateButton", B.Button("UpdateButton", screen, apk, "OnBtnUpdateNow"))
           .Set("downloadProgressObject", progress)
           .Set("downloadProgressBar", B.Image("DownloadBar", progress.transform).rectTransform)
           .Set("downloadProgressValue", B.Text("DownloadValue", progress.transform))
           .Set("appInstallErrorToastObject", (RectTransform)toast.transform)
           .Set("appInstallErrorToastText", B.Text("UpdateErrorText", toast.transform));
    }
}
