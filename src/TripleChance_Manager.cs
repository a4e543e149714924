/*
 * Drives one client's view of a repeating three-digit draw round, fed by string events from an
 * EventDispatcher and answering the server with hand-built JSON messages. On start it joins the
 * round and starts a keep-alive ping. Timer messages set a shared countdown in Globe. A one-second
 * coroutine then counts it down, and ApplyTimer turns each value into the on-screen time, colour
 * and a Waiting, Betting or Closed phase that switches the buttons and popups. A result message
 * spins three SpinWheel objects to the hundreds, tens and ones digits, reveals the number after
 * eight seconds, raises win events and refreshes the history strip. Leaving or logging out sends a
 * message to the server and swaps this scene for another additive scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using TMPro;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using System.Globalization;
using UnityEngine.UI;

public class TripleChance_Manager : MonoBehaviour
{
    /// <summary>
    /// Holds the last parsed start or result message; HistoryDisplay and the reveal coroutine read
    /// it later, so a newer message replaces what they show.
    /// </summary>
    [Space(5)]
    [SerializeField] private TripleStartDetails tripleChanceData;

    [Space(5)]
    [Header("Notification Text")]
    [SerializeField] private TextMeshProUGUI statusUpdateText;
    [SerializeField] private AudioSource placeYourChipsSound;
    [SerializeField] private AudioSource NomorPlaySound;

    /// <summary>
    /// Bet-limit labels filled by GetTripleStartTimer from the server limits, or from DefaultBetMin
    /// and DefaultBetMax when a limit is zero or less.
    /// </summary>
    public TextMeshProUGUI SingleBetMinText;
    public TextMeshProUGUI SingleBetMaxText;
    public TextMeshProUGUI DoubleBetMinText;
    public TextMeshProUGUI DoubleBetMaxText;
    public TextMeshProUGUI TripleBetMinText;
    public TextMeshProUGUI TripleBetMaxText;


    [Space(5)]
    [Header("Timer and Booleans")]
    [SerializeField] private TextMeshProUGUI timerText;

    [Space(5)]
    [Header("Panels")]
    [SerializeField] private GameObject lobbyPanel;

    [Space(5)]
    [Header("Hand ID")]
    [SerializeField] private TextMeshProUGUI handIDText;
    [SerializeField] private TextMeshProUGUI totalAmountText;

    private int currentIndex = 0;
    private float rotationStartTime;

    [Space(5)]
    [Header("Wheel Rotate")]
    [SerializeField] private SpinWheel spinSingleWheel1;
    [SerializeField] private SpinWheel spinSingleWheel2;
    [SerializeField] private SpinWheel spinSingleWheel3;

    [Space(5)]
    [Header("Winning Number Center Array")]
    [SerializeField] private List<GameObject> firstNumber;
    [SerializeField] private List<GameObject> SecondNumber;
    [SerializeField] private List<GameObject> ThirdNumber;
    [SerializeField] private GameObject winningNumberBG;
    [SerializeField] private TextMeshProUGUI centerNumberText;
    [SerializeField] private GameObject diamondImage;
    [SerializeField] private GameObject centerAnim;

    [SerializeField] private GameObject centerApk;
    [SerializeField] private GameObject centerApkReverse;

    [SerializeField] private Animator animator;
    [SerializeField] private GameObject centerDummy;
    [SerializeField] private GameObject diamondAnim;
    [SerializeField] private GameObject coinAnim;
    [SerializeField] private TextMeshProUGUI winningText;


    [Space(5)]
    [Header("Blue Position Related properties")]
    [SerializeField] private List<GameObject> wheelRedNumbers;
    [SerializeField] private List<GameObject> wheelGreenNumbers;
    [SerializeField] private List<GameObject> wheelPinkNumbers;
    [SerializeField] private GameObject wheelRedNumberParent;
    [SerializeField] private GameObject wheelGreenNumberParent;
    [SerializeField] private GameObject wheelPinkNumberParent;

    [Space(5)]
    [Header("Sounds")]
    [SerializeField] private AudioSource wheelSound;
    [SerializeField] private AudioSource winningnumberSound;

    [Space(5)]
    [Header("Androd Related Extras")]
    [SerializeField] private GameObject winningImage;
    [SerializeField] private GameObject diamondBG;
    [SerializeField] private GameObject winningPanel;

    [Space(5)]
    [Header("History Related Variables")]
    [SerializeField] private List<Transform> historyTextList = new List<Transform> { };
    public bool isWindows;

    /// <summary>
    /// Static flag set by ApplyTimer: true whenever the countdown is below 90, including the closed
    /// stretch at 10 and under.
    /// </summary>
    public static bool isUserCion;
    bool isHistoryAngle;

    /// <summary>
    /// Digits of the current result. They are read once more at the next spin to hide the previous
    /// reveal, so they must not be overwritten before that hide.
    /// </summary>
    private int hundredsDigit;
    private int tensDigit;
    private int onesDigit;

    public GameObject blockButtonClick;

    /// <summary>
    /// Fallbacks used when the server sends a bet limit of zero or less.
    /// </summary>
    private const int DefaultBetMin = 10;
    private const int DefaultBetMax = 100000;

    private Coroutine pingRoutine;

    /// <summary>
    /// Subscriptions are paired one-to-one with OnDisable; the same method references must be
    /// passed there or the handlers stay registered after the object is disabled.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_CURRENT_TIME", GetTripleStartTimer);
        EventDispatcher.Instance.Subscribe("TRIPLE_CHANCE_12TH_TIMER_UPDATE", SyncTimerFromServer);
        EventDispatcher.Instance.Subscribe<string>("TRIPLE_CHANCE_RESULT", StartResultAnimation);
        EventDispatcher.Instance.Subscribe<string>("TR_TIMER_UPDATE", OnTimerUpdateData);
        EventDispatcher.Instance.Subscribe<string>("TR_BET_TIME_REACHED", OnBetTimeReached);
        if (pingRoutine == null) pingRoutine = StartCoroutine(PingLoop());   // resumes the keep-alive after a disable
    }

    /// <summary>
    /// Besides unsubscribing, this stops both coroutines and resets phase to None, so the first
    /// ApplyTimer after re-enabling runs the phase switch again instead of treating it as
    /// unchanged.
    /// </summary>
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_CURRENT_TIME", GetTripleStartTimer);
        EventDispatcher.Instance.Unsubscribe("TRIPLE_CHANCE_12TH_TIMER_UPDATE", SyncTimerFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("TRIPLE_CHANCE_RESULT", StartResultAnimation);
        EventDispatcher.Instance.Unsubscribe<string>("TR_TIMER_UPDATE", OnTimerUpdateData);
        EventDispatcher.Instance.Unsubscribe<string>("TR_BET_TIME_REACHED", OnBetTimeReached);

        if (pingRoutine != null)
        {
            StopCoroutine(pingRoutine);
            pingRoutine = null;
        }
        StopGameTimer();
        phase = RoundPhase.None;
    }

    /// <summary>
    /// Sends a ping every 59 seconds for as long as the component is enabled. The wait comes first,
    /// so the first ping goes out 59 seconds after Start.
    /// </summary>
    IEnumerator PingLoop()
    {
        WaitForSeconds wait = new WaitForSeconds(59f);
        while (true)
        {
            yield return wait;
            SendServerMsg.SendMsg("{\"msg\":\"Triple_Ping_Msg\",\"session_key\":\"" + Globe.SessionKey +
                                  "\",\"CONNECTIVITY_DEVICE\":\"" + Globe.Device_Type + "\"}");
        }
    }

    /// <summary>
    /// Handles a periodic timer message. It stores the server clock first, so the closed-hours
    /// check in ApplyTimer uses the new hour. It then resyncs the countdown if running_timer is
    /// readable, else only raises the status flags. The acknowledgement is sent in both cases.
    /// </summary>
    private void OnTimerUpdateData(string json)
    {
        StoreServerClock(json);
        Globe.TimerUpdate = true;

        int serverTimer;
        if (TryReadRunningTimer(json, out serverTimer))
        {
            SyncRunningTimer(serverTimer);
        }
        else
        {
            Globe.TimerUpdateStatus = true;
            Globe.Result_Checker = true;
        }

        SendServerMsg.SendMsg("{\"session_key\":\"" + Globe.SessionKey +
                              "\",\"msg\":\"Triple_Update_Timer_acknow\"}");
    }

    /// <summary>
    /// Returns false on unparsable JSON or a missing key instead of throwing. The token's text is
    /// parsed, so both 45 and "45" give 45.
    /// </summary>
    private static bool TryReadRunningTimer(string json, out int value)
    {
        value = 0;
        try
        {
            JToken token = JObject.Parse(json)["running_timer"];
            if (token == null)
            {
                return false;
            }
            return int.TryParse(token.ToString(), out value);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Clears bets through the dispatcher before anything else. It then updates the balance only
    /// for a coin_update that parses as a number above zero.
    /// </summary>
    private void OnBetTimeReached(string json)
    {
        EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_CLEAR_BET_EVENT");

        try
        {
            JToken coinToken = JObject.Parse(json)["coin_update"];
            if (coinToken != null && coinToken.Type != JTokenType.Null)
            {
                double coin;
                // The JValue is formatted and parsed with the invariant culture, so a value like
                // 1250.5 reads the same under a locale that uses a comma decimal separator.
                if (double.TryParse(
                        Convert.ToString(((JValue)coinToken).Value, CultureInfo.InvariantCulture),
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out coin) && coin > 0)
                {
                    TripleChance_BetManager betManager = FindObjectOfType<TripleChance_BetManager>();
                    if (betManager != null)
                    {
                        betManager.SetBalance(coin);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Triple BET_TIME_REACHED coin_update: " + e.Message);
        }

        TripleChanceScanController scan = ScanCtrl();
        if (scan != null)
        {
            scan.ShowScanMessage("BET_TIME_REACHED");
        }
    }

    /// <summary>
    /// Copies each server clock and round field into Globe only when its key is present; missing
    /// keys leave the earlier Globe values in place. Hour, minute and second are parsed with the
    /// current culture.
    /// </summary>
    private void StoreServerClock(string json)
    {
        try
        {
            JObject root = JObject.Parse(json);
            double v;
            if (root["Server_current_hr"] != null && double.TryParse((string)root["Server_current_hr"], out v))
            {
                Globe.Serv_Hr = v;
            }
            if (root["Server_current_min"] != null && double.TryParse((string)root["Server_current_min"], out v))
            {
                Globe.Serv_Min = v;
            }
            if (root["Server_current_sec"] != null && double.TryParse((string)root["Server_current_sec"], out v))
            {
                Globe.Serv_Sec = v;
            }
            if (root["Server_current_date"] != null)
            {
                Globe.Server_Date = (string)root["Server_current_date"];
            }
            if (root["tr_Next_draw_time"] != null)
            {
                Globe.Triple_Draw_Time = (string)root["tr_Next_draw_time"];
            }
            if (root["tr_game_id"] != null)
            {
                Globe.TripleGameID = (string)root["tr_game_id"];
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("TripleChance clock parse: " + e.Message);
        }
    }

    private TripleChanceScanController scanController;

    /// <summary>
    /// Looks the scan controller up once and caches it; while none exists, each call searches the
    /// scene again and callers get null.
    /// </summary>
    private TripleChanceScanController ScanCtrl()
    {
        if (scanController == null)
        {
            scanController = FindObjectOfType<TripleChanceScanController>();
        }
        return scanController;
    }

    /// <summary>
    /// Marks this game as active on the socket and sends the join message with empty bet arrays and
    /// a zero total. The arrays are sent as the quoted string "[]", not as JSON arrays. OnEnable
    /// runs before Start, so the handlers are already subscribed when the server replies.
    /// </summary>
    private void Start()
    {
        SocketController.ActiveGame = "TripleChance";

        string msg = "add_me_in_triple_timer";
        string session_key = Globe.SessionKey;
        string connectivity_device = "mobile";
        string single_bet_array = "[]";
        string double_bet_array = "[]";
        string triple_bet_array = "[]";
        int total_bet = 0;

        string json = "{\"msg\":\"" + msg + "\",\"session_key\":\"" + session_key +
                      "\",\"CONNECTIVITY_DEVICE\":\"" + connectivity_device + "\",\"single_bet_array\":\"" +
                      single_bet_array +
                      "\",\"double_bet_array\":\"" + double_bet_array + "\",\"triple_bet_array\":\"" + triple_bet_array +
                      "\",\"total_bet\":\"" + total_bet.ToString() + "\",\"soft\":\"" + Receiver.Software + "\"}";

        Debug.Log(json);
        SendServerMsg.SendMsg(json);

        // The null check keeps a second ping loop from starting alongside the first.
        if (pingRoutine == null)
        {
            pingRoutine = StartCoroutine(PingLoop());
        }
    }

    /// <summary>
    /// Value the local countdown wraps to after reaching zero.
    /// </summary>
    const int TripleRoundSeconds = 108;
    private Coroutine gameTimeRoutine;

    /// <summary>
    /// Phase shown by the UI. ApplyTimer acts only when the computed phase differs from this field,
    /// so each phase's sounds and button changes run once per change.
    /// </summary>
    private enum RoundPhase { None, Waiting, Betting, Closed }
    private RoundPhase phase = RoundPhase.None;

    /// <summary>
    /// Writes the server value into the shared countdown and applies it at once instead of waiting
    /// a second. StartGameTimer is idempotent, so resyncing never starts a second ticking loop.
    /// </summary>
    private void SyncRunningTimer(int serverTimer)
    {
        Globe.Triple_running_timer = serverTimer;
        Globe.TimerUpdateStatus = true;
        Globe.Result_Checker = true;
        StartGameTimer();
        ApplyTimer(Globe.Triple_running_timer);
    }

    private void StartGameTimer()
    {
        if (gameTimeRoutine == null)
        {
            gameTimeRoutine = StartCoroutine(GameTimeLoop());
        }
    }

    private void StopGameTimer()
    {
        if (gameTimeRoutine != null)
        {
            StopCoroutine(gameTimeRoutine);
            gameTimeRoutine = null;
        }
    }

    /// <summary>
    /// Ticks the shared countdown once a second. When it reaches zero or below it wraps to
    /// TripleRoundSeconds, so 1 goes to 0 and then straight to 108. Passing 103 clears
    /// TimerUpdateStatus, and each value, wrapped or not, goes through ApplyTimer.
    /// </summary>
    private IEnumerator GameTimeLoop()
    {
        WaitForSeconds oneSecond = new WaitForSeconds(1f);
        while (true)
        {
            yield return oneSecond;
            Globe.Triple_running_timer--;
            if (Globe.Triple_running_timer <= 0)
            {
                Globe.Triple_running_timer = TripleRoundSeconds;
            }

            if (Globe.Triple_running_timer == 103)
            {
                Globe.TimerUpdateStatus = false;
            }

            ApplyTimer(Globe.Triple_running_timer);
        }
    }

    /// <summary>
    /// Maps a countdown value to display and phase. Examples: t = 95 shows "00", is yellow and
    /// gives Waiting. t = 12 shows "12", is orange and gives Betting. t = 10 gives Closed. t = 90
    /// or 91 keeps the current phase, or gives Waiting if none is set yet.
    /// </summary>
    private void ApplyTimer(int t)
    {
        // When the stored server hour is 22 or later, or 7 or earlier, the label shows "00" for
        // every t. The phase below is still worked out from t alone.
        bool serverHourClosed = Globe.Serv_Hr >= 22 || Globe.Serv_Hr <= 7;

        timerText.text = !serverHourClosed && t >= 0 && t <= 89 ? t.ToString("D2") : "00";
        isUserCion = t < 90;

        if (t == 85)
        {
            TripleChanceScanController scan = ScanCtrl();
            if (scan != null)
            {
                scan.CloseScanMsg();
            }
        }

        // Colour bands: red at 5 and under, orange from 6 to 15, yellow above 15.
        if (t <= 5)
        {
            ChangeTextColor("#FF5D53");
        }
        else if (t <= 15)
        {
            ChangeTextColor("#FA9302");
        }
        else
        {
            ChangeTextColor("#FFF600");
        }

        RoundPhase next;
        if (t <= 10)
        {
            next = RoundPhase.Closed;
        }
        else if (t <= 89)
        {
            next = RoundPhase.Betting;
        }
        else if (t <= 91 && phase != RoundPhase.None)
        {
            next = phase;
        }
        else
        {
            next = RoundPhase.Waiting;
        }

        // Skips the whole switch when the phase has not changed, so each tick does not replay
        // sounds or reset panels.
        if (next == phase)
        {
            return;
        }
        phase = next;

        switch (next)
        {
            // Entering Betting unblocks the board, enables the locked buttons and hides any
            // leftover coin animation from the previous result.
            case RoundPhase.Betting:
                if (coinAnim != null)
                {
                    coinAnim.SetActive(false);
                }
                TripleChance_BetManager.isUserAlreadyBet = true;
                statusUpdateText.text = "Place your Chips";
                placeYourChipsSound.Play();
                blockButtonClick.SetActive(false);
                SetGameButtons(true);
                break;
            // Entering Closed discards bets not yet sent and resets the per-round flags. It also
            // blocks input and hides the limit, low-balance, bonus and lobby panels so none stays
            // open through the draw.
            case RoundPhase.Closed:
                ShowGameMessage(noMoreBetsPopup);
                TripleChance_BetManager betMgr = FindObjectOfType<TripleChance_BetManager>();
                if (betMgr != null)
                {
                    betMgr.ClearUnsentBets();
                }
                TripleChance_BetManager.isUserAlreadyBet = false;
                Globe.Result_Status = false;
                blockButtonClick.SetActive(true);
                SetGameButtons(false);
                statusUpdateText.text = "No more play";
                NomorPlaySound.Play();
                if (limitReachedPanel != null)
                {
                    limitReachedPanel.SetActive(false);
                }
                if (lowBalancePanel != null)
                {
                    lowBalancePanel.SetActive(false);
                }
                if (BonusPannel != null)
                {
                    BonusPannel.SetActive(false);
                }
                if (!Receiver.isWindow)
                {
                    EventDispatcher.Instance.Dispatch("TRIPLE_CHANCE_ANIMATION_RESET_EVENT");
                }
                if (lobbyPanel != null)
                {
                    lobbyPanel.SetActive(false);
                }
                break;
            case RoundPhase.Waiting:
                TripleChance_BetManager.isUserAlreadyBet = false;
                blockButtonClick.SetActive(true);
                SetGameButtons(false);
                statusUpdateText.text = "Please wait";
                break;
        }
    }

    [Tooltip("Buttons drawn above BlockImage that must not work while the board is blocked (everything except INFO).")]
    [SerializeField] private Button[] buttonsLockedWhenBlocked;
    [SerializeField] private GameObject limitReachedPanel;
    [SerializeField] private GameObject lowBalancePanel;
    [SerializeField] private GameObject BonusPannel;
    [SerializeField] private TextMeshProUGUI BonusAmount;

    [Header("Flash blocker_mc messages (Msg frame 3 / 4), hidden again after 2s like AS3 pop_up_time")]
    [SerializeField] private GameObject noMoreBetsPopup;
    [SerializeField] private GameObject pleaseWaitPopup;
    private Coroutine gameMsgRoutine;

    /// <summary>
    /// Sets interactable on every assigned button. A null array or null entries are skipped, so
    /// unassigned slots in the inspector are harmless.
    /// </summary>
    private void SetGameButtons(bool on)
    {
        if (buttonsLockedWhenBlocked == null)
        {
            return;
        }
        foreach (Button b in buttonsLockedWhenBlocked)
        {
            if (b != null)
            {
                b.interactable = on;
            }
        }
    }

    /// <summary>
    /// Only one game popup shows at a time: both are hidden and the previous hide coroutine is
    /// stopped. Without the stop, an older two-second timer could hide the new popup early. A null
    /// popup changes nothing.
    /// </summary>
    private void ShowGameMessage(GameObject popup)
    {
        if (popup == null)
        {
            return;
        }
        if (noMoreBetsPopup != null)
        {
            noMoreBetsPopup.SetActive(false);
        }
        if (pleaseWaitPopup != null)
        {
            pleaseWaitPopup.SetActive(false);
        }
        if (gameMsgRoutine != null)
        {
            StopCoroutine(gameMsgRoutine);
        }
        popup.SetActive(true);
        gameMsgRoutine = StartCoroutine(HideGameMessage(popup));
    }

    /// <summary>
    /// Clears the stored routine when done, so a later ShowGameMessage does not try to stop a
    /// finished coroutine.
    /// </summary>
    private IEnumerator HideGameMessage(GameObject popup)
    {
        yield return new WaitForSeconds(2f);
        if (popup != null)
        {
            popup.SetActive(false);
        }
        gameMsgRoutine = null;
    }

    /// <summary>
    /// Parses an HTML-style "#RRGGBB" string. Only an unparsable string is logged, and the timer
    /// keeps its old colour.
    /// </summary>
    private void ChangeTextColor(string hexColor)
    {
        Color newColor;

        if (ColorUtility.TryParseHtmlString(hexColor, out newColor))
        {
            timerText.color = newColor;
        }
        else
        {
            Debug.LogError("Invalid color code: " + hexColor);
        }
    }

    /// <summary>
    /// Handles the start or current-time message. It stores the round id, draw time and server
    /// clock, then forwards the raw message. Bet limits go to the labels and to the bet manager's
    /// statics. Last come the countdown resync, the please-wait popup and the history. The clock is
    /// stored before SyncRunningTimer so the first ApplyTimer sees the current server hour.
    /// </summary>
    public void GetTripleStartTimer(string message)
    {
        tripleChanceData = JsonConvert.DeserializeObject<TripleStartDetails>(message);

        if (!string.IsNullOrEmpty(tripleChanceData.tr_game_id))
        {
            Globe.TripleGameID = tripleChanceData.tr_game_id;
        }
        if (!string.IsNullOrEmpty(tripleChanceData.tr_Next_draw_time))
        {
            Globe.Triple_Draw_Time = tripleChanceData.tr_Next_draw_time;
        }
        StoreServerClock(message);
        EventDispatcher.Instance.Dispatch<string>("TRIPLE_CHANCE_RESULT_EVENT", message);

        float runningTimer = tripleChanceData.running_timer;

        // Each limit of zero or less falls back to the default. For example, singleBetMin 0 and
        // singleBetMax 5000 show and enforce 10 and 5000.
        SingleBetMinText.text = (tripleChanceData.singleBetMin > 0 ? tripleChanceData.singleBetMin : DefaultBetMin).ToString();
        SingleBetMaxText.text = (tripleChanceData.singleBetMax > 0 ? tripleChanceData.singleBetMax : DefaultBetMax).ToString();
        DoubleBetMinText.text = (tripleChanceData.doubleBetMin > 0 ? tripleChanceData.doubleBetMin : DefaultBetMin).ToString();
        DoubleBetMaxText.text = (tripleChanceData.doubleBetMax > 0 ? tripleChanceData.doubleBetMax : DefaultBetMax).ToString();
        TripleBetMinText.text = (tripleChanceData.TripleBetMin > 0 ? tripleChanceData.TripleBetMin : DefaultBetMin).ToString();
        TripleBetMaxText.text = (tripleChanceData.TripleBetMax > 0 ? tripleChanceData.TripleBetMax : DefaultBetMax).ToString();

        TripleChance_BetManager.singleBetMin = tripleChanceData.singleBetMin > 0 ? tripleChanceData.singleBetMin : DefaultBetMin;
        TripleChance_BetManager.singleBetMax = tripleChanceData.singleBetMax > 0 ? tripleChanceData.singleBetMax : DefaultBetMax;
        TripleChance_BetManager.doubleBetMin = tripleChanceData.doubleBetMin > 0 ? tripleChanceData.doubleBetMin : DefaultBetMin;
        TripleChance_BetManager.doubleBetMax = tripleChanceData.doubleBetMax > 0 ? tripleChanceData.doubleBetMax : DefaultBetMax;
        TripleChance_BetManager.TripleBetMin = tripleChanceData.TripleBetMin > 0 ? tripleChanceData.TripleBetMin : DefaultBetMin;
        TripleChance_BetManager.TripleBetMax = tripleChanceData.TripleBetMax > 0 ? tripleChanceData.TripleBetMax : DefaultBetMax;

        SyncRunningTimer((int)runningTimer);

        // Joining at 90 or above lands outside the betting window, so the player gets the
        // two-second please-wait popup.
        if ((int)runningTimer >= 90)
        {
            ShowGameMessage(pleaseWaitPopup);
        }

        HistoryDisplay();
    }

    /// <summary>
    /// Fills the history slots from winning_history, or from history when that list is empty or
    /// null, or from nothing when both are null. Only as many entries are shown as there are slots.
    /// Each entry must parse as an integer, or int.Parse throws. For 507 the slot shows "507", "07"
    /// and "7".
    /// </summary>
    private void HistoryDisplay()
    {
        string hundredsDigit = "";
        string tensDigit = "";
        string onesDigit = "";

        List<string> drawHistory = (tripleChanceData.winning_history != null
                                    && tripleChanceData.winning_history.Count > 0)
            ? tripleChanceData.winning_history
            : tripleChanceData.history ?? new List<string>();

        // Mathf.Min keeps both the history list and the slot list in range when their lengths
        // differ.
        int historyCount = Mathf.Min(drawHistory.Count, historyTextList.Count);

        if (Receiver.isWindow)
        {
            for (int i = 0; i < historyCount; i++)
            {
                int winningHistory = int.Parse(drawHistory[i]);
                int hundredthReminder = winningHistory / 100;
                int tensReminder = (winningHistory / 10) % 10;
                int uniteReminder = winningHistory % 10;

                TextMeshProUGUI fullText = historyTextList[i].GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI tensText = historyTextList[i].GetChild(1).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI uniteText = historyTextList[i].GetChild(2).GetComponent<TextMeshProUGUI>();

                // "D3" pads to three digits, so 7 shows as "007" and its tens text is "07".
                fullText.text = winningHistory.ToString("D3");
                tensText.text = tensReminder.ToString() + uniteReminder.ToString();
                uniteText.text = uniteReminder.ToString();

                // These are overwritten on every pass, so after the loop they hold the digits of
                // the last slot filled, which set the resting wheel angles below.
                hundredsDigit = hundredthReminder.ToString();
                tensDigit = tensReminder.ToString();
                onesDigit = uniteReminder.ToString();
            }
        }
        else
        {
            for (int i = 0; i < historyCount; i++)
            {
                int winningHistory = int.Parse(drawHistory[i]);
                int tensReminder = (winningHistory / 10) % 10;
                int uniteReminder = winningHistory % 10;

                TextMeshProUGUI fullText = historyTextList[i].GetChild(0).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI tensText = historyTextList[i].GetChild(1).GetComponent<TextMeshProUGUI>();
                TextMeshProUGUI uniteText = historyTextList[i].GetChild(2).GetComponent<TextMeshProUGUI>();

                // This branch takes the last two digits and the last digit from the padded string,
                // which gives the same result as the arithmetic branch above.
                string full3 = winningHistory.ToString("D3");
                fullText.text = full3;
                tensText.text = full3.Substring(1, 2);
                uniteText.text = full3.Substring(2, 1);

                hundredsDigit = (winningHistory / 100 % 100).ToString();
                tensDigit = tensReminder.ToString();
                onesDigit = uniteReminder.ToString();
            }
        }

        // The wheels are posed only when at least one history entry was read; with an empty
        // history the strings stay empty and the wheels keep their angles.
        if (!isHistoryAngle && hundredsDigit.Length > 0 && tensDigit.Length > 0 && onesDigit.Length > 0)
        {
            spinSingleWheel1.AngleSet(hundredsDigit);
            spinSingleWheel2.AngleSet(tensDigit);
            spinSingleWheel3.AngleSet(onesDigit);

            isHistoryAngle = true;
        }
    }

    public void SyncTimerFromServer()
    {
        
    }

    /// <summary>
    /// Handles the result message. It stores the data for the reveal coroutine, closes the lobby
    /// and scan popups, and shows the bonus panel when bonus_amount is above zero. It then starts
    /// the spin and records the hand id. winning_no must parse as an integer from 0 to 999, or the
    /// parse or the digit lookups throw.
    /// </summary>
    public void StartResultAnimation(string jsonMessage)
    {
        tripleChanceData = JsonUtility.FromJson<TripleStartDetails>(jsonMessage);
        EventDispatcher.Instance.Dispatch<string>("TRIPLE_CHANCE_RESULT_EVENT", jsonMessage);

        if (lobbyPanel != null)
        {
            lobbyPanel.SetActive(false);
        }

        TripleChanceScanController scan = ScanCtrl();
        if (scan != null)
        {
            scan.HideScanPopups();
        }

        if (tripleChanceData.bonus_amount > 0)
        {
            BonusAmount.text = tripleChanceData.bonus_amount.ToString();
            BonusPannel.SetActive(true);
        }

        RotateCustomWheel(int.Parse(tripleChanceData.winning_no));
        Globe.HandID = tripleChanceData.game_id;
        if (handIDText != null)
        {
            handIDText.text = tripleChanceData.game_id ?? "";
        }
    }

    /// <summary>
    /// Clears the previous reveal, splits the result into digits and starts all three wheels. The
    /// hiding uses the digits still stored from the last result, which start at 0, so it must run
    /// before the new digits are computed.
    /// </summary>
    public void RotateCustomWheel(int winningNumber)
    {
        if (Receiver.isWindow)
            diamondImage.SetActive(false);
        else
        {
            winningImage.SetActive(false);
            diamondBG.SetActive(false);
        }

        if (diamondImage != null)
        {
            diamondImage.SetActive(false);
        }
        firstNumber[hundredsDigit].SetActive(false);
        SecondNumber[tensDigit].SetActive(false);
        ThirdNumber[onesDigit].SetActive(false);
        if (centerNumberText != null)
        {
            centerNumberText.gameObject.SetActive(false);
        }

        wheelRedNumberParent.SetActive(false);
        wheelPinkNumberParent.SetActive(false);
        wheelGreenNumberParent.SetActive(false);
        for (int i = 0; i < wheelRedNumbers.Count; i++)
        {
            wheelRedNumbers[i].SetActive(false);
            wheelGreenNumbers[i].SetActive(false);
            wheelPinkNumbers[i].SetActive(false);

        }

        // For 347 this gives hundreds 3, tens 4 and ones 7; each digit indexes the number lists
        // and is passed to its wheel as text.
        hundredsDigit = winningNumber / 100;
        tensDigit = (winningNumber / 10) % 10;
        onesDigit = winningNumber % 10;
        Debug.Log(hundredsDigit.ToString() + tensDigit.ToString() + onesDigit.ToString());
        wheelSound.Play();
        // The wheels get 4, 6 and 8 as their last argument. The reveal coroutine waits 8 seconds,
        // the largest of these values.
        spinSingleWheel1.RotateWheel(hundredsDigit.ToString(), 0f, 4f);
        spinSingleWheel2.RotateWheel(tensDigit.ToString(), 0f, 6f);
        spinSingleWheel3.RotateWheel(onesDigit.ToString(), 0f, 8f);
        rotationStartTime = Time.time;
        if (Receiver.isWindow)
        {
            winningNumberBG.SetActive(false);
            centerDummy.SetActive(false);
            centerAnim.SetActive(true);
        }
        else
        {
            winningNumberBG.SetActive(false);
        }

        if (centerDummy != null)
        {
            centerDummy.SetActive(false);
        }
        if (centerAnim != null)
        {
            centerAnim.SetActive(true);
        }

        StartCoroutine(ResultWinningNumber(winningNumber));

    }

    /// <summary>
    /// Reveals the result after the 8-second spin. It shows the digit objects and background, then,
    /// when a centre text exists, swaps the digits for one zero-padded number (7 shows as "007").
    /// It lights the matching wheel numbers and raises the win events, both carrying the drawn
    /// number. The history and the win text are refreshed, and two seconds later the win panel
    /// opens.
    /// </summary>
    IEnumerator ResultWinningNumber(int winningNumber)
    {
        yield return new WaitForSeconds(8f);
        wheelSound.Stop();
        winningnumberSound.Play();

        if (Receiver.isWindow)
        {
            winningNumberBG.SetActive(true);
            firstNumber[hundredsDigit].SetActive(true);
            SecondNumber[tensDigit].SetActive(true);
            ThirdNumber[onesDigit].SetActive(true);

            centerDummy.SetActive(true);
            centerAnim.SetActive(false);
            diamondImage.SetActive(true);
        }

        else
        {
            winningNumberBG.SetActive(true);
            firstNumber[hundredsDigit].SetActive(true);
            SecondNumber[tensDigit].SetActive(true);
            ThirdNumber[onesDigit].SetActive(true);
            winningImage.SetActive(true);
            diamondBG.SetActive(true);
        }

        if (centerDummy != null)
        {
            centerDummy.SetActive(true);
        }
        if (centerAnim != null)
        {
            centerAnim.SetActive(false);
        }
        // Clears the stored draw id and barcode once the result has been shown.
        Globe.Draw_Id = null;
        Globe.Barcode = null;
        if (diamondAnim != null)
        {
            diamondAnim.SetActive(false);
        }
        if (diamondImage != null)
        {
            diamondImage.SetActive(true);
        }
        if (centerNumberText != null)
        {
            firstNumber[hundredsDigit].SetActive(false);
            SecondNumber[tensDigit].SetActive(false);
            ThirdNumber[onesDigit].SetActive(false);
            centerNumberText.text = winningNumber.ToString("000");
            centerNumberText.gameObject.SetActive(true);
        }

        if (wheelRedNumberParent != null)
        {
            wheelRedNumberParent.SetActive(true);
        }
        if (wheelGreenNumberParent != null)
        {
            wheelGreenNumberParent.SetActive(true);
        }
        if (wheelPinkNumberParent != null)
        {
            wheelPinkNumberParent.SetActive(true);
        }
        wheelRedNumbers[hundredsDigit].SetActive(true);
        wheelGreenNumbers[tensDigit].SetActive(true);
        wheelPinkNumbers[onesDigit].SetActive(true);


        EventDispatcher.Instance.Dispatch<int>("TRIPLE_CHANCE_WINNING_NUMBER_EVENT", winningNumber);
        Debug.Log("TRIPLE_CHANCE_WINNING_AMOUNT_EVENT calleddd" + winningNumber);
        EventDispatcher.Instance.Dispatch<int>("TRIPLE_CHANCE_WINNING_AMOUNT_EVENT", winningNumber);

        // The coin animation runs only when winning_money is above 1800; ApplyTimer hides it again
        // at the next Betting phase.
        if (tripleChanceData.winning_money > 1800)
        {
            coinAnim.SetActive(true);
        }

        HistoryDisplay();


        if (!Receiver.isWindow)
        {
            winningText.text = " " + tripleChanceData.winning_money.ToString();
        }
        else
            winningText.text = " WIN " + tripleChanceData.winning_money.ToString();

        yield return new WaitForSeconds(2);
        // The win panel opens only on non-window builds and only for a nonzero win, two seconds
        // after the number is revealed.
        if (!Receiver.isWindow && tripleChanceData.winning_money != 0)
        {
            winningPanel.SetActive(true);
        }
    }


    public void OpenLeavePanel()
    {
        if (lobbyPanel != null)
        {
            lobbyPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the bet count and tells the server to remove this session from the round. If no bet
    /// amount is recorded, the bet manager's coin value is copied into the shared user details so
    /// the lobby shows it. The lobby then loads additively in place of this scene.
    /// </summary>
    public void GoToLobby()
    {
        TripleChance_BetManager.betCount = 0;
        string msg = "leave_me_from_triple_timer";
        string session_key = Globe.SessionKey;
        string connectivity_device = Receiver.connectDevice;
        SendServerMsg.SendMsg("{\"msg\":\"" + msg + "\",\"session_key\":\"" + session_key +
                               "\",\"CONNECTIVITY_DEVICE\":\"" + connectivity_device + "\",\"soft\":\"" + Receiver.Software + "\"}");

        if (TripleChance_BetManager.UserBetAmount == 0)
        {
            DataHandler.Instance.GetUserDetails().coin_balance = TripleChance_BetManager.UserCoin;
        }

        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene("Lobby", LoadSceneMode.Additive);
    }


    /// <summary>
    /// Clears the login flag and sends the logout message, then swaps this scene for the main menu.
    /// SOCKET_RESET is dispatched only after the scene calls have been made.
    /// </summary>
    public void Logout()
    {
        TripleChance_BetManager.betCount = 0;
        Receiver.isLoginSuccess = false;
        string session_key = Globe.SessionKey;
        string connectivity_device = Receiver.connectDevice;
        string msg = "logout_me";
        SendServerMsg.SendMsg("{\"msg\":\"" + msg + "\",\"session_key\":\"" + session_key +
                               "\",\"CONNECTIVITY_DEVICE\":\"" + connectivity_device + "\",\"soft\":\"" + Receiver.Software + "\"}");

        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene("MainMenu", LoadSceneMode.Additive);

        EventDispatcher.Instance.Dispatch("SOCKET_RESET");
    }


}
