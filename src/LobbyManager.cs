/*
 * Runs the lobby. It shows the name and balance, adds pushed coin top-ups to the balance, fetches
 * an announcement text, and handles logout, password change and game selection through server
 * messages. EligibleGame splits the user's "~"-separated DRAW_GAMES value, shows only the slots
 * whose scene maps to a listed token, packs them into the slot positions set in the editor, and
 * wires each button to load its scene. The password reply arrives through the AUTH_PASSWORD_UPDATE
 * event, which is subscribed only while this component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class LobbyGameEntry
{
    public string gameId;    // server game code
    public string sceneName; // scene loaded when the slot is clicked
    public GameObject slot;  // the lobby slot for this game
    public Sprite icon;      // sprite shown on the slot's image
}

public class LobbyManager : MonoBehaviour
{
    [Space(5), Header("Username and Balance")]
    [SerializeField] private TextMeshProUGUI username;
    [SerializeField] private TextMeshProUGUI balance;
    private double TotalAmount;
    private double TotalCoin;

    [Space(5), Header("ChangePassword")]
    [SerializeField] private TMP_InputField PlayerName;

    [Header("Welcome Sound")]
    public static bool lobbyVoicePlaying = false;
    [SerializeField] private GameObject lobbyVoice;
    [SerializeField] private AudioSource GameEntrance;
    /// <summary>
    /// Set in Start with the int overload of Random.Range, so the value falls from 17000 to 20999.
    /// </summary>
    public static int RandomValue;


    [Space(5), Header("Socket Close Event")]
    [SerializeField] private GameObject SelvaTorAd;

    [SerializeField] private TextMeshProUGUI WelcomeText;
    [SerializeField] private TextMeshProUGUI Version;

    [Space(5)]
    [Header("ForgetPassword Related Variables")]
    [SerializeField] private TMP_InputField userNameInputField;
    [SerializeField] private TMP_InputField oldPasswordInputField;
    [SerializeField] private TMP_InputField newPasswordInputField;
    [SerializeField] private TMP_InputField confirmPasswordInputField;
    [SerializeField] private TextMeshProUGUI warningText;
    [SerializeField] private GameObject changePasswordPanel;
    [SerializeField] private bool isWindows;

    [Space(5), Header("Lobby Games (Triple Chance Timer / Lucky Card Timer / Spin 95 Timer)")]
    [SerializeField] private List<LobbyGameEntry> Games = new List<LobbyGameEntry>()
    {
        new LobbyGameEntry { gameId = "tr_ti", sceneName = "TripleChance" },
        new LobbyGameEntry { gameId = "lc_ti", sceneName = "Lucky_Card" },
        new LobbyGameEntry { gameId = "sp_97_ti", sceneName = "Spin_95_Timer" },
    };

    /// <summary>
    /// Rebuilt on every EligibleGame call. It is serialized, so the parsed tokens appear in the
    /// inspector.
    /// </summary>
    [SerializeField] private List<string> DrawGames = new List<string>();

    /// <summary>
    /// Holds the anchored positions of every non-null slot, captured on the first EligibleGame
    /// call.
    /// </summary>
    private List<Vector2> slotPositions;

    // Scene name -> the token listed in DRAW_GAMES
    static string DrawGameName(string sceneName)
    {
        // Any other scene name returns an empty string. EligibleGame never adds a blank token to
        // DrawGames, so such a slot always stays hidden.
        if (sceneName == "TripleChance")    return "DG_tripleTimer";
        if (sceneName == "Lucky_Card")      return "DG_luckyTimer";
        if (sceneName == "Spin_95_Timer")   return "DG_spin95Timer";
        return "";
    }

    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe<string>("AUTH_PASSWORD_UPDATE", ChangePasswordUpdateResult);
    }



    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("AUTH_PASSWORD_UPDATE", ChangePasswordUpdateResult);
    }

    private void Start()
    {
        // Marking the lobby as the active game means a connection loss here still unloads this
        // scene and loads MainMenu.
        SocketController.ActiveGame = "Lobby";
        // TotalAmount is the running balance. Update adds pushed coins to it and to the stored
        // user details.
        TotalAmount = DataHandler.Instance.GetUserDetails().coin_balance;
        RandomValue = UnityEngine.Random.Range(17000, 21000);
        username.text = DataHandler.Instance.GetUserDetails().user_name;
        balance.text = DataHandler.Instance.GetUserDetails().coin_balance.ToString("F2");
        PlayerName.text = DataHandler.Instance.GetUserDetails().user_name;
        Version.text = Receiver.Version;

        // Show only the games this user's DRAW_GAMES includes
        EligibleGame();
        if(!lobbyVoicePlaying)
        {
            lobbyVoice.SetActive(true);
            lobbyVoicePlaying=true;
        }
        
        // The announcement loads in the background. If it fails, WelcomeText keeps whatever it
        // already shows.
        StartCoroutine(GetText());
    }

    IEnumerator GetText()
    {
        using (UnityWebRequest www = UnityWebRequest.Get("http://announcements.example/announcement/announcement.txt"))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                print("Net error");
            }
            else
            {
                WelcomeText.text = $"{www.downloadHandler.text}";

            }
        }
    }

    private void Update()
    {
        // This flag is polled each frame and cleared after use, so each pushed top-up is added
        // once. For example, a balance of 100 plus a Coin of 25 shows "125.00" and stores 125.
        if (Receiver.UserAddCoinMsg)
        {
            TotalCoin = TotalAmount + Receiver.Coin;
            balance.text = TotalCoin.ToString("F2");
            TotalAmount = TotalCoin;
            DataHandler.Instance.GetUserDetails().coin_balance = TotalCoin;
            Receiver.UserAddCoinMsg = false;
        }

        // Once the ad counter is above zero, SelvaTorAd is hidden on every frame.
        if (UserAuthController.JetAdCount > 0)
        {
            SelvaTorAd.SetActive(false);
        }
    }

    //userlogout btn function
    public void Logout()
    {
        // Logout clears the login flag, sends a "logout_me" message with the session key, device
        // and software, unloads this lobby scene, and then raises SOCKET_RESET.
        Receiver.isLoginSuccess = false;
        string msg = "logout_me";
        string sessionKey = Globe.SessionKey;
        string device = Receiver.connectDevice;
        string soft = Receiver.Software;
        string json = "{\"msg\":\"" + msg + "\",\"session_key\":\"" + sessionKey +
                                        "\",\"CONNECTIVITY_DEVICE\":\"" + device +
                                        "\", \"soft\":\"" + soft + "\"}";

        SendServerMsg.SendMsg(json);
        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        EventDispatcher.Instance.Dispatch("SOCKET_RESET");
    }

    public void JetAdCountIncrease()
    {
        UserAuthController.JetAdCount++;
    }

    //slot select btn function
    public void SelectGame(string sceneName)
    {
        Debug.Log("Scene name is null or empty." + sceneName);
        // The lobby scene is unloaded and the chosen game loads additively, so the lobby is not
        // kept loaded alongside the game.
        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene(sceneName, LoadSceneMode.Additive);
        Screen.fullScreen = true;
    }

    public void ChangePassword()
    {
        // Sends the old and new passwords with the session and device. The result comes back later
        // in ChangePasswordUpdateResult.
        string msg = "change_my_password";
        string sessionKey = Globe.SessionKey;
        string device = Receiver.connectDevice;
        string oldPassword = oldPasswordInputField.text;
        string newPassword = newPasswordInputField.text;
        string json = "{\"msg\":\"" + msg + "\",\"session_key\":\"" + sessionKey +
                                        "\",\"CONNECTIVITY_DEVICE\":\"" + device +
                                        "\",\"old_password\":" + JsonConvert.ToString(oldPassword) +
                                        ",\"new_password\":" + JsonConvert.ToString(newPassword) +
                                        ",\"soft\":\"" + Receiver.Software + "\"}";

        SendServerMsg.SendMsg(json);


    }


    /// <summary>
    /// Requires all four fields to be filled and the new password to match the confirmation before
    /// anything is sent. The user name field is checked here but ChangePassword does not send it.
    /// </summary>
    public void ForgetValidation()
    {
        bool isUserNameEmpty = string.IsNullOrEmpty(userNameInputField.text);
        bool isOldPoasswordEmpty = string.IsNullOrEmpty(oldPasswordInputField.text);
        bool isNewPasswordEmpty = string.IsNullOrEmpty(newPasswordInputField.text);
        bool isConPasswordEmpty = string.IsNullOrEmpty(confirmPasswordInputField.text);


        Debug.Log(isUserNameEmpty);
        Debug.Log(isOldPoasswordEmpty);
        Debug.Log(isNewPasswordEmpty);
        Debug.Log(isConPasswordEmpty);

        // Use logical OR (||) to check if any of the fields are empty
        if (isUserNameEmpty || isOldPoasswordEmpty || isNewPasswordEmpty || isConPasswordEmpty)
        {
            warningText.text = "Please Check All Field";
        }
        else if (newPasswordInputField.text == confirmPasswordInputField.text)
        {
            ChangePassword();
            return;
        }
        else
        {
            warningText.text = "Password & conform password need to be same";
            return;
        }
    }


    public void ChangePasswordUpdateResult(string jsonmsg)
    {
        // Any reply msg other than the two handled below leaves warningText unchanged.
        ChangePasswordClass reply = JsonUtility.FromJson<ChangePasswordClass>(jsonmsg);
        if (reply.msg == "old_password_wrong")
        {
            warningText.text = "Old Password Wrong";
        }
        if (reply.msg == "password_update_success")
        {
            warningText.text = "Password update success";
        }
    }

    //Show only the lobby buttons this user is allowed to play, per DRAW_GAMES.
    public void EligibleGame()
    {
        // Worked example: DRAW_GAMES "DG_tripleTimer~ DG_spin95Timer~" yields two tokens. The
        // TripleChance slot takes position 0, the Spin_95_Timer slot takes position 1, and the
        // Lucky_Card slot is hidden.
        DrawGames.Clear();
        string raw = DataHandler.Instance.GetUserDetails().DRAW_GAMES;
        if (!string.IsNullOrEmpty(raw))
        {
            foreach (string part in raw.Split('~'))
            {
                // Trimming allows spaces around the separators, and skipping blank parts drops the
                // empty pieces left by a doubled or trailing "~".
                if (part.Trim().Length > 0)
                    DrawGames.Add(part.Trim());
            }
        }

        //Capture the authored positions once, before anything is moved, so an
        //eligible slot always lands on one of the laid-out positions
        if (slotPositions == null)
        {
            // Positions are captured once because later calls move the slots, and a second capture
            // would record the packed layout instead.
            slotPositions = new List<Vector2>();
            foreach (LobbyGameEntry game in Games)
            {
                if (game != null && game.slot != null)
                    slotPositions.Add(game.slot.transform.GetComponent<RectTransform>().anchoredPosition);
            }
        }

        int used = 0;
        foreach (LobbyGameEntry game in Games)
        {
            // The same entries are skipped here as in the capture loop, so the count of playable
            // slots never exceeds the number of captured positions.
            if (game == null || game.slot == null) continue;
            bool playable = DrawGames.Contains(DrawGameName(game.sceneName));

            game.slot.SetActive(playable);
            if (playable)
            {
                //Reflow the eligible slots into the authored positions above
                game.slot.transform.GetComponent<RectTransform>().anchoredPosition = slotPositions[used++];
                if (game.icon != null)
                {
                    Image img = game.slot.GetComponent<Image>();
                    if (img != null) img.sprite = game.icon;
                }

                Button btn = game.slot.GetComponent<Button>();
                if (btn != null)
                {
                    // The loop entry is copied to a local so the click handler keeps this slot's
                    // scene name.
                    string scenename = game.sceneName;
                    // Clearing the listeners first stops repeated EligibleGame calls from stacking
                    // several SelectGame handlers on one button.
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(() => SelectGame(scenename));
                }
                game.slot.SetActive(true);
            }
        }
        Debug.Log("Lobby DRAW_GAMES '" + raw + "' -> " + used + " icon(s) shown");
    }
}
