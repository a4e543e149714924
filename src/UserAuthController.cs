/*
 * Runs the login screen. Pressing Enter or calling GameLogin checks both fields, builds a login
 * request carrying a MAC address, device and version, and sends it over the TCP link. Replies
 * arrive as dispatcher events: success unloads this scene and loads Lobby additively, a failure
 * maps server codes to messages, and a version mismatch opens a panel. Handlers are subscribed
 * only while the component is enabled.
 */
using System;
using System.Net.NetworkInformation;
using GaldaTor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class UserAuthController : MonoBehaviour
{
    [SerializeField] private TMP_InputField UserText;
    [SerializeField] private TMP_InputField PasswordText;
    [SerializeField] private TextMeshProUGUI DisplyMsg;
    /// <summary>
    /// Reset to zero every time this scene starts.
    /// </summary>
    public static int JetAdCount;

    [SerializeField] GameObject VersionWrongPannel;
    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe("AUTH_LOGIN_SUCCESS",LoginSuccess);
        EventDispatcher.Instance.Subscribe<string>("AUTH_LOGIN_FAILED",LoginFailed);
        EventDispatcher.Instance.Subscribe("AUTH_VERSION_WRONG",VersionWrong);
    }
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe("AUTH_LOGIN_SUCCESS",LoginSuccess);
        EventDispatcher.Instance.Unsubscribe<string>("AUTH_LOGIN_FAILED",LoginFailed);
        EventDispatcher.Instance.Unsubscribe("AUTH_VERSION_WRONG",VersionWrong);
    }
    void Start()
    {
        // Marking MainMenu active makes SocketController skip its scene fallback when the socket
        // drops while this screen is up.
        SocketController.ActiveGame = "MainMenu";
        JetAdCount = 0;
        LobbyManager.lobbyVoicePlaying = false;
    }

    void Update()
    {
        var keyboard = Keyboard.current;
        // No keyboard device is present, so Enter handling is skipped and login happens only
        // through GameLogin.
        if (keyboard == null) return;

        if (keyboard.enterKey.wasPressedThisFrame || keyboard.numpadEnterKey.wasPressedThisFrame)
        {
            GameLogin();
        }
    }

    public void GameLogin()
    {
        // Either empty field clears both inputs, so the user retypes both.
        if (string.IsNullOrEmpty(UserText.text))
        {
            DisplyMsg.text = "Please enter User Name";
            UserText.text = "";
            PasswordText.text = "";
            return;
        }
        if (string.IsNullOrEmpty(PasswordText.text))
        {
            DisplyMsg.text = "Please enter Password";
            UserText.text = "";
            PasswordText.text = "";
            return;
        }
        DisplyMsg.text = "";
        UserClass user = new UserClass
        {
            msg = "login",
            session_key = Globe.SessionKey,
            user_name = UserText.text,
            password = PasswordText.text,
            mac_add = GetMacAddress(),
            CONNECTIVITY_DEVICE = Receiver.connectDevice,
            version = Receiver.Version
        };
        // The JSON is produced here, so the Software value it carries is the field default; the
        // next line's assignment does not reach it.
        string json = JsonUtility.ToJson(user);
        user.Software = "UNITY";
        SendServerMsg.SendMsg(json);
    }

    // Physical address of the first interface that is up and not loopback.
    private static string GetMacAddress()
    {
        // Interfaces are checked in the order the system returns them, and the first one that is
        // up, not loopback and has a non-empty address wins. When none qualifies the result is an
        // empty string.
        foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (ni.OperationalStatus != OperationalStatus.Up) continue;
            if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;

            // A six-byte address gives twelve uppercase hex characters.
            string mac = ni.GetPhysicalAddress().ToString(); // hex digits, unseparated
            if (!string.IsNullOrEmpty(mac)) return mac;
        }
        return "";
    }

    public void LoginFailed(string msg)
    {
        // Codes not listed here leave the previous message text unchanged.
        if (msg == "user_already_logged_in")
            DisplyMsg.text = "User Already Logged in";
        if (msg == "incorrrect_password")
            DisplyMsg.text = "Please check Your Password";
        if (msg == "user_not_exist")
            DisplyMsg.text = "User not Exist";
    }

    public void LoginSuccess()
    {
        // The scene is unloaded before Lobby is loaded additively; both calls go through
        // MainController.
        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene("Lobby", LoadSceneMode.Additive);
    }

    public void VersionWrong()
    {
        VersionWrongPannel.SetActive(true);
    }

    public void GameClose()
    {
        UIController.Instance.ShowExitGame();
    }
}
