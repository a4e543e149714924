/*
 * Drives the client side of a timed spin round. Server messages arrive through EventDispatcher
 * subscriptions, are deserialized into Globe fields, and update labels, message banners, the bet
 * lock and the wheel. Between server syncs, a local one-second coroutine counts
 * Globe.Spin95_running_timer down. Every second value, whether local or from the server, goes
 * through ApplyTimer, which opens betting from 90 to 11 and locks it otherwise. A result message
 * starts Spin95_Wheel, and its completion callback fills the win panel from roundBetTotal, which
 * accepted bets add to over the round. The bets themselves live in Spin95_BetManager, which this
 * class reads and clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Spin95 timer game: 108s round, bets close at 90s.
public class Spin95_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently; other scripts reach the manager
    /// through it.
    /// </summary>
    public static Spin95_Manager Instance;
    /// <summary>
    /// Shown as the minimum bet label by SetPlayerMinMax; being static, the value is shared by all
    /// instances.
    /// </summary>
    public static int inner_min = 5;
    public static int inner_max = 10000;

    [SerializeField] private TextMeshProUGUI Version;
    [SerializeField] private TextMeshProUGUI playerBalanceText;
    [SerializeField] private TextMeshProUGUI usernameText;
    [SerializeField] private Text hotNoText;
    [SerializeField] private Text coldNoText;
    [SerializeField] private TextMeshProUGUI minBetText;
    [SerializeField] private TextMeshProUGUI maxBetText;
    [SerializeField] private TextMeshProUGUI handIDText;
    [SerializeField] private Text runningTimerText;
    [SerializeField] private List<Text> winningNumberHistory;
    [SerializeField] private List<Text> winningSlotHistory;                // N / 2X / 3X / 4X
    [SerializeField] private List<GameObject> winType;                     // win type badges, indexed by double_x
    [SerializeField] private Text WinAmountText;                           // last spin's payout (win_amount) - shown in the TOP bar
    [SerializeField] private Text WinAmountTextWinPanel;                   // winning amount on the blue win panel
    [SerializeField] private Text BetAmountTextWinPanel;                   // last spin's total bet on the blue win panel
    [SerializeField] private GameObject PlaceYourBetMessage;
    [SerializeField] private GameObject BetPlaceSuccess;
    [SerializeField] private GameObject BetPlaceLastCall;
    [SerializeField] private GameObject BetNoMoreBets;
    [SerializeField] private GameObject BetPleaseWait;
    [SerializeField] private GameObject ClickDisablePatch;                  // full overlay on the spin wheel
    [Tooltip("Buttons drawn above ClickDisablePatch (PLAY, CLAIM, SCAN, Print check) - locked with it; Info stays open")]
    [SerializeField] private Button[] buttonsLockedWhenBlocked;
    [Space(10)]
    [Header("==== Warning Popups ====")]
    public GameObject minMaxBetWarningPopup;
    public TextMeshProUGUI betWarningMessage;

    [Space]
    [SerializeField] private GameObject winPanel;

    [Space(5)]
    [Header("Timer and Booleans")]
    private const int Spin95RoundSeconds = 108;
    /// <summary>
    /// Highest second at which bets are open; ApplyTimer keeps the bet window open from this value
    /// down to 11.
    /// </summary>
    private const int Spin95BetOpenSeconds = 90;
    /// <summary>
    /// Handle of the running GameTimeLoop, or null when it is stopped; StartGameTimer checks it so
    /// that only one loop runs.
    /// </summary>
    private Coroutine gameTimeRoutine;
    // total staked across the spins of the current round (summed on every bet_accepted)
    private double roundBetTotal;
    /// <summary>
    /// Set by the first current-time message, so that path requests the history only once;
    /// SpinComplete requests it again after every result.
    /// </summary>
    private bool historyRequested;
    [Space(5)]
    [Header("Sounds")]
    [SerializeField] private AudioSource ButtonClick;
    [SerializeField] private AudioSource Placetourchips;
    [SerializeField] private AudioSource NoMoreBets;
    [SerializeField] private AudioSource LastChance;
    [SerializeField] private AudioSource WheelStart;
    [SerializeField] private AudioSource WheelStop;
    [SerializeField] private Spin95_SpinWheel Spin95_Wheel;

    [SerializeField] private GameObject BonusPannel;
    [SerializeField] private TextMeshProUGUI BonusAmount;
    /// <summary>
    /// Handle of the latest badge-flicker step; each step replaces it with the next step it starts.
    /// </summary>
    private Coroutine RandomWinTypeRoutine;
    private void Awake()
    {
        Instance = this;
    }
    void OnEnable()
    {
        // Each handler subscribed here is removed in OnDisable with the same method, so the two
        // lists must stay in step.
        EventDispatcher.Instance.Subscribe<string>("SPIN95_TIMER_CURRENT_TIME", GetTimerFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_TIMER_NEXT_DRAW_TIME", GetNextDrawFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_TIMER_UPDATE", GetTimerUpdateFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_TIMER_HISTORY", GameHistory);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_TIMER_RESULT", GetWinningNoFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_BET_ACCEPTED", GetBetAcceptedFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_BET_REJECTED", GetBetRejectedFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_BET_TIME_REACHED", GetBetTimeReachedFromServer);
        EventDispatcher.Instance.Subscribe<string>("SPIN95_AUTO_CLAIM_COINS", GetAutoClaimCoinsFromServer);
        EventDispatcher.Instance.Subscribe("USER_DATA_UPDATED", UserDataUpdated);
    }
    void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_TIMER_CURRENT_TIME", GetTimerFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_TIMER_NEXT_DRAW_TIME", GetNextDrawFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_TIMER_UPDATE", GetTimerUpdateFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_TIMER_HISTORY", GameHistory);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_TIMER_RESULT", GetWinningNoFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_BET_ACCEPTED", GetBetAcceptedFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_BET_REJECTED", GetBetRejectedFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_BET_TIME_REACHED", GetBetTimeReachedFromServer);
        EventDispatcher.Instance.Unsubscribe<string>("SPIN95_AUTO_CLAIM_COINS", GetAutoClaimCoinsFromServer);
        EventDispatcher.Instance.Unsubscribe("USER_DATA_UPDATED", UserDataUpdated);
        // Also stops the local countdown, so a disabled manager stops ticking the shared Globe
        // timer.
        StopGameTimer();
    }
    private void Start()
    {
        // Marks this game as active on the socket layer before the join request goes out.
        SocketController.ActiveGame = "Spin_95_Timer";
        SendSessionRequest("add_me_in_spin_95_timer");
        SetPlayerMinMax();
        // Falls back to an empty name when no DataHandler exists.
        string username = DataHandler.Instance != null ? DataHandler.Instance.GetUserDetails().user_name : "";
        usernameText.text = username;
        Globe.userName = username;
        Version.text = Application.version;
    }

    public void GetTimerFromServer(string jsonMessage)
    {
        // Initial sync: unlike GetTimerUpdateFromServer, it always applies the received second,
        // even when it matches the local one.
        Spin95CurrentTime currentTime = JsonConvert.DeserializeObject<Spin95CurrentTime>(jsonMessage);
        if (currentTime == null) return;
        if (!historyRequested) // ask for the history once the timer starts
        {
            historyRequested = true;
            SendSessionRequest("spin_95_timer_history");
        }
        SetPlayerMinMax();
        // With no pending bet there is no hand for this round yet, so the previous hand ID is
        // cleared.
        if (Spin95_BetManager.Instance.TotalBetAmount == 0) handIDText.text = "";
        if (!string.IsNullOrEmpty(currentTime.sp_95_game_id)) Globe.Spin95GameID = currentTime.sp_95_game_id;
        Globe.Spin95_Draw_Time = currentTime.sp_95_Next_draw_time;
        Globe.Spin95_running_timer = currentTime.running_timer;
        // Starts the loop only if it is not already running; the local countdown then continues
        // from the value stored just above.
        StartGameTimer();
        ApplyTimer(currentTime.running_timer);
        // Joining at or past the bet-open second shows the wait banner and the wheel overlay,
        // after ApplyTimer has already run for this value.
        if (currentTime.running_timer >= Spin95BetOpenSeconds) ShowPleaseWaitMsg();
    }

    // Every-second timer sync from the server
    private void GetTimerUpdateFromServer(string jsonMessage)
    {
        Spin95CurrentTime currentTime = JsonConvert.DeserializeObject<Spin95CurrentTime>(jsonMessage);
        if (currentTime == null) return;
        if (!string.IsNullOrEmpty(currentTime.sp_95_game_id)) Globe.Spin95GameID = currentTime.sp_95_game_id;
        Globe.Spin95_Draw_Time = currentTime.sp_95_Next_draw_time;
        if (currentTime.running_timer == Globe.Spin95_running_timer) return;   // the local countdown showed this second
        Globe.Spin95_running_timer = currentTime.running_timer;
        StopGameTimer();   // the local countdown ticks a second after the server's
        // Restarting, instead of only storing the value, realigns the coroutine's one-second phase
        // with the server message. For example, a sync to 50 is followed by the local tick to 49
        // one second later.
        StartGameTimer();
        ApplyTimer(currentTime.running_timer);
    }

    /// <summary>
    /// Stores only the game ID and the next draw time; the countdown is not touched.
    /// </summary>
    private void GetNextDrawFromServer(string jsonMessage)
    {
        Spin95NextDraw nextDraw = JsonConvert.DeserializeObject<Spin95NextDraw>(jsonMessage);
        if (nextDraw == null) return;
        if (!string.IsNullOrEmpty(nextDraw.sp_95_game_id)) Globe.Spin95GameID = nextDraw.sp_95_game_id;
        Globe.Spin95_Draw_Time = nextDraw.sp_95_Next_draw_time;
    }

    private void SetPlayerMinMax()
    {
        // "F0" on an int prints it with no decimals, e.g. 10000 gives "10000".
        minBetText.text = inner_min.ToString("F0");
        maxBetText.text = inner_max.ToString("F0");
    }

    // the session key travels inside the message
    private void SendSessionRequest(string msg)
    {
        // Without a session key the request is dropped with a warning; this method does not send
        // it later.
        if (string.IsNullOrEmpty(Globe.SessionKey)) { Debug.LogWarning("Spin95: no session key, not sending " + msg); return; }
        SendServerMsg.SendMsg(JsonConvert.SerializeObject(new Spin95SessionRequest() { msg = msg, session_key = Globe.SessionKey }));
    }

    public void GameHistory(string jsonMessage)
    {
        Debug.Log("Spin 95 :: GameHistory :: " + jsonMessage);
        Spin95TimerHistory history = JsonConvert.DeserializeObject<Spin95TimerHistory>(jsonMessage);
        if (history == null) return;
        // ToIntArray turns null into an empty array and unparseable entries into 0.
        Globe.Spin95_Timer_History = ToIntArray(history.history);
        Globe.Spin95_Timer_DoubleX = ToIntArray(history.slot_history);
        // Both arrays are reversed in place, so the Globe copies keep the reversed order
        // afterwards.
        Array.Reverse(Globe.Spin95_Timer_History);
        Array.Reverse(Globe.Spin95_Timer_DoubleX);
        int count = winningNumberHistory.Count;
        // Entry i fills label count-1-i. With 10 labels, reversed entry 0 goes to the last label
        // and entry 9 to the first; labels beyond the received length keep their old text.
        for (int i = 0; i < count && i < Globe.Spin95_Timer_History.Length; i++)
            winningNumberHistory[count - 1 - i].text = Globe.Spin95_Timer_History[i].ToString();
        SetWinningSlotHistory(Globe.Spin95_Timer_DoubleX);
    }

    private void GetWinningNoFromServer(string jsonMessage)
    {
        Debug.Log("Spin 95 :: GetWinningNoFromServer :: " + jsonMessage);
        Spin95Result result = JsonConvert.DeserializeObject<Spin95Result>(jsonMessage);
        if (result == null) return;
        // Scan popups are closed when the result arrives; the controller is found by a scene
        // search on each result.
        Spin95ScanController scanCtrl = FindObjectOfType<Spin95ScanController>();
        if (scanCtrl != null) scanCtrl.HideScanPopups();
        // Only 0 to 9 is accepted, matching the 10 segments passed to the wheel below; anything
        // else is logged and the result is dropped.
        if (!int.TryParse(result.winning_no, out int winningNo) ||
            winningNo < 0 || winningNo > 9)
        {
            Debug.LogWarning("Spin95: invalid winning_no '" + result.winning_no + "'");
            return;
        }
        // A missing or unparseable double_x leaves the multiplier at 0, which SpinComplete shows
        // as badge 0.
        int.TryParse(result.double_x, out int multiplier);
        Globe.SPIN95_TIMER_RESULT = winningNo;   // used for the wheel stop angle
        Globe.Spin95_Doublex = multiplier;
        Globe.Spin95AutoWinAmnt = result.autowinningamount;
        if (!string.IsNullOrEmpty(result.game_id)) Globe.Spin95GameID = result.game_id;
        // Shows the result's game ID, or an empty label when it is null.
        handIDText.text = result.game_id ?? "";

        float spinOperationTime = 7f;
        // The raw JSON goes to the wheel and comes back to SpinComplete after the 7-second spin,
        // which parses it again. If the wheel is already spinning, StartSpin returns early and no
        // callback arrives.
        Spin95_Wheel.StartSpin<string>(winningNo, 10, spinOperationTime, SpinComplete, jsonMessage);
        // Flickers a random badge while the wheel turns; SpinComplete stops it.
        RandomWinTypeRoutine = StartCoroutine(RandomWinType());
        WheelStart.Play();
    }
    IEnumerator RandomWinType()
    {
        // Each step waits 0.1 to 0.3 seconds, shows one random badge and starts the next step, so
        // it runs until stopped.
        float randomTime = UnityEngine.Random.Range(0.1f, 0.3f);
        yield return new WaitForSeconds(randomTime);
        int randomNumber = UnityEngine.Random.Range(0, winType.Count);
        winType.ForEach(X => X.SetActive(false));
        winType[randomNumber].SetActive(true);
        RandomWinTypeRoutine = StartCoroutine(RandomWinType());
    }
    void StopRandomWinType()
    {
        // The stored handle is the step currently waiting, because each step records its successor
        // as its last action.
        if (RandomWinTypeRoutine != null)
        {
            StopCoroutine(RandomWinTypeRoutine);
        }
    }
    private void GetBetAcceptedFromServer(string jsonMessage)
    {
        Spin95BetAccepted accepted = JsonConvert.DeserializeObject<Spin95BetAccepted>(jsonMessage);
        if (accepted == null) return;
        // The ack number becomes Globe.Draw_Id, which PrintTicket prints as both the ticket number
        // and the barcode number.
        Globe.Draw_Id = accepted.ack_no;
        Globe.Barcode = accepted.barcode_no;
        SetServerBalance(accepted.Balance);
        // Only a positive pending total is printed, added to roundBetTotal and cleared; the
        // success banner is shown either way.
        if (Spin95_BetManager.Instance.TotalBetAmount > 0)
        {
            // Printing needs the print option on and a print total of at least 1. It runs before
            // ClearAllBetsAndSelectLastChip.
            if (Globe.Spin95_Print_Check && Spin95_BetManager.Instance.PrintTotal >= 1)
            {
                PrintTicket(accepted.server_current_time);
            }
            roundBetTotal += Spin95_BetManager.Instance.TotalBetAmount; // keep the round total for the win panel
            handIDText.text = Globe.Spin95GameID;
            Spin95_BetManager.Instance.ClearAllBetsAndSelectLastChip();
        }
        HideAllMessages();
        BetPlaceSuccess.SetActive(true);
        Debug.Log("Spin 95 :: Bet Accepted :: " + accepted.ack_no);
    }

    // serverTime "HH:mm:ss" is the server clock saved with each ticket; datetime = the game's
    // round datetime (Spin95GameID "<prefix>_<date>_<datetime>_<drawNo>"), falls back to local date.
    private void PrintTicket(string serverTime)
    {
        // Uses the server date when set, otherwise the local date as yyyy-MM-dd.
        string date = !string.IsNullOrEmpty(Globe.Server_Date) ? Globe.Server_Date : DateTime.Now.ToString("yyyy-MM-dd");
        // "14:05:30" gives 14, 5 and 30; missing or unparseable parts stay 0.
        string[] parts = (serverTime ?? "").Split(':');
        double serverHour = 0, serverMinute = 0, serverSecond = 0;
        if (parts.Length > 0) double.TryParse(parts[0], out serverHour);
        if (parts.Length > 1) double.TryParse(parts[1], out serverMinute);
        if (parts.Length > 2) double.TryParse(parts[2], out serverSecond);
        string gameId = Globe.Spin95GameID ?? "";
        // Defaults used when the ID has fewer than three usable underscores: datetime is empty and
        // the draw number is the whole ID.
        string datetime = "", drawNo = gameId;
        // Searching from the end lets the prefix hold underscores; the last three underscores
        // split date, datetime and draw number.
        int lastSep = gameId.LastIndexOf('_');
        int timeSep = lastSep > 0 ? gameId.LastIndexOf('_', lastSep - 1) : -1;   // the prefix may hold '_' too
        int firstSep = timeSep > 0 ? gameId.LastIndexOf('_', timeSep - 1) : -1;
        if (firstSep >= 0 && lastSep > firstSep)       // "spin_95_<date>_<datetime>_<drawNo>"
        {
            // dt spans the date and datetime with the underscore between them. When dt is longer
            // than 11 characters, the character at index 10 becomes a space, e.g.
            // "AAAAAAAAAA_BBBB" gives "AAAAAAAAAA BBBB".
            string dt = gameId.Substring(firstSep + 1, lastSep - firstSep - 1);
            datetime = dt.Length > 11 ? dt.Substring(0, 10) + " " + dt.Substring(11) : dt;
            // For example, "x_y_AAAAAAAAAA_BBBB_42" gives draw number "42".
            drawNo = gameId.Substring(lastSep + 1);
        }
        Printer.Spin95Print(
            "",
            Spin95_BetManager.Instance.PrintBets,
            Spin95_BetManager.Instance.PrintTotal,
            Globe.Draw_Id,              // barcode number == ticket number
            date,
            serverHour,
            serverMinute,
            serverSecond,
            datetime,
            drawNo
        );
    }

    private void GetBetRejectedFromServer(string jsonMessage)
    {
        Debug.Log("Spin 95 :: BET_REJECTED");
        ShowGameMessage("BET REJECTED");
    }
    private void GetBetTimeReachedFromServer(string jsonMessage)
    {
        Debug.Log("Spin 95 :: BET_TIME_REACHED");
        // Bets still pending when the server closes betting are cleared, and the balance is then
        // read from the same message shape as an accepted bet.
        Spin95_BetManager.Instance.ClearAllBets(2);
        Spin95BetAccepted reached = JsonConvert.DeserializeObject<Spin95BetAccepted>(jsonMessage);
        if (reached != null) SetServerBalance(reached.Balance);
        ShowGameMessage("BET TIME REACHED");
    }
    /// <summary>
    /// Reuses the min/max warning popup for any text; HideAllMessages, and ApplyTimer at 0, close
    /// it.
    /// </summary>
    public void ShowGameMessage(string text)
    {
        betWarningMessage.text = text;
        minMaxBetWarningPopup.SetActive(true);
    }
    private void GetAutoClaimCoinsFromServer(string jsonMessage)
    {
        try
        {
            // Only the UpdateTotalCoin field is read. A missing field leaves the balance
            // unchanged, and malformed JSON is logged instead of thrown.
            JToken coins = JObject.Parse(jsonMessage)["UpdateTotalCoin"];
            if (coins != null) SetServerBalance(coins.ToString());
        }
        catch (Exception ex) { Debug.LogWarning("Spin95: AutoClaimUpdateCoins parse: " + ex.Message); }
    }
    // server sends balances as strings
    public void ApplyServerBalance(string coinBalance) { SetServerBalance(coinBalance); }

    /// <summary>
    /// Parses with the invariant culture, so "1234.567" reads '.' as the decimal point on any
    /// device and is stored as 1234.57. Empty or unparseable input returns false and leaves
    /// Globe.userCoins untouched.
    /// </summary>
    private bool SetServerBalance(string coinBalance)
    {
        if (string.IsNullOrEmpty(coinBalance) ||
            !double.TryParse(coinBalance, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
        {
            return false;
        }
        Globe.userCoins = Math.Round(value, 2);
        if (DataHandler.Instance != null) DataHandler.Instance.SetUserBalance(Globe.userCoins);
        return true;
    }
    /// <summary>
    /// Null yields an empty array, and each entry that fails to parse becomes 0, so a non-null
    /// input keeps its length.
    /// </summary>
    private static int[] ToIntArray(string[] values)
    {
        if (values == null) return new int[0];
        int[] result = new int[values.Length];
        for (int i = 0; i < values.Length; i++) int.TryParse(values[i], out result[i]);
        return result;
    }
    public void UserDataUpdated()
    {
    }
    void Update()
    {
        // Polled each frame. A coin credit flagged by Receiver is added to the stored balance,
        // mirrored into the bet manager and the label, and the flag is cleared so the credit is
        // added only once.
        if (Receiver.UserAddCoinMsg == true)
        {
            DataHandler.Instance.GetUserDetails().coin_balance += Receiver.Coin;
            Spin95_BetManager.Instance._userCoinBalance = DataHandler.Instance.GetUserDetails().coin_balance;
            playerBalanceText.text = DataHandler.Instance.GetUserDetails().coin_balance.ToString("F2");
            Receiver.UserAddCoinMsg = false;
        }
    }
    private void SpinComplete(string jsonMessage)
    {
        Debug.Log("Spin 95 :: Spin Complete :: " + jsonMessage);
        WheelStop.Play();
        StopRandomWinType();
        Spin95Result result = JsonConvert.DeserializeObject<Spin95Result>(jsonMessage);
        if (result == null) return;
        // win panel: winning amount + bet total + xN badge
        double totalBet = roundBetTotal; roundBetTotal = 0;
        double winAmount = result.autowinningamount;
        // Whole amounts print without decimals and others with two: 40 gives "40", 12.5 gives
        // "12.50".
        string winStr = winAmount % 1 != 0 ? winAmount.ToString("F2") : winAmount.ToString("F0");
        string betStr = totalBet % 1 != 0 ? totalBet.ToString("F2") : totalBet.ToString("F0");
        WinAmountText.text = winStr;
        WinAmountTextWinPanel.text = winStr;
        BetAmountTextWinPanel.text = betStr;
        winType.ForEach(X => X.SetActive(false));
        // The multiplier stored by GetWinningNoFromServer picks the badge; a value outside the
        // list leaves all badges hidden.
        int slot = Globe.Spin95_Doublex;
        if (slot >= 0 && slot < winType.Count) winType[slot].SetActive(true);
        // The win panel appears only for a positive payout and stays until ApplyTimer hides it
        // when the next bet window opens.
        winPanel.SetActive(winAmount > 0);
        SendSessionRequest("spin_95_timer_history");   // refresh the history after the result
    }
    // Round timer: 108s round, bets close at 90s
    void StartGameTimer()
    {
        // Guarded by the handle, so repeated calls do not start a second loop.
        if (gameTimeRoutine == null) gameTimeRoutine = StartCoroutine(GameTimeLoop());
    }
    void StopGameTimer()
    {
        // Clearing the handle lets StartGameTimer start a fresh loop afterwards.
        if (gameTimeRoutine != null) { StopCoroutine(gameTimeRoutine); gameTimeRoutine = null; }
    }
    IEnumerator GameTimeLoop()
    {
        WaitForSeconds oneSecond = new WaitForSeconds(1f);
        while (true)
        {
            yield return oneSecond;
            // After 1 the value reaches 0 and wraps to 108, so this loop never passes 0 to
            // ApplyTimer.
            Globe.Spin95_running_timer--;
            if (Globe.Spin95_running_timer <= 0) Globe.Spin95_running_timer = Spin95RoundSeconds;
            ApplyTimer(Globe.Spin95_running_timer);
        }
    }
    // timer 90-11: bet screen open (ClickDisablePatch shown at >91s and <=10s).
    // 10: withdraw sweep (clear bets, NO MORE BETS).
    private void ApplyTimer(int t)
    {
        // The check is an exact match: if a server resync jumps over 10, this sweep does not run
        // for that round.
        if (t == 10)
        {
            Spin95_BetManager.Instance.ClearAllBets(2);
            HideAllMessages();
            BetNoMoreBets.SetActive(true);
            NoMoreBets.Play();
        }

        // At 91 neither this block nor the next one runs, so the lock state carries over from the
        // previous second.
        if (t <= 10 || t > Spin95BetOpenSeconds + 1) // lock the wheel while result/next-round, and >91s
        {
            ClickDisablePatch.SetActive(true);
            SetGameButtons(false);
        }
        if (t <= Spin95BetOpenSeconds && t >= 11) // bet window 90-11
        {
            ClickDisablePatch.SetActive(false);
            SetGameButtons(true);
            BetNoMoreBets.SetActive(false);
            BetPleaseWait.SetActive(false);
            winPanel.SetActive(false);             // new round: hide the last win panel
        }

        // Any value of 90 or more shows 0, so the visible count starts at 89.
        runningTimerText.text = (t < Spin95BetOpenSeconds && t >= 0) ? t.ToString() : "0";
        if (t == Spin95BetOpenSeconds) { HideAllMessages(); PlaceYourBetMessage.SetActive(true); Placetourchips.Play(); }
        if (t == 45) // clear last spin's win amount
        {
            WinAmountText.text = "0.00";
            WinAmountTextWinPanel.text = "0.00";   
        }
        if (t == 25) { HideAllMessages(); BetPlaceLastCall.SetActive(true); LastChance.Play(); }
        if (t == 11) BonusPannel.SetActive(false);
        // Only a server sync can pass 0 here, because the local loop wraps before reaching it.
        if (t == 0) minMaxBetWarningPopup.SetActive(false);
    }
    // Only buttons drawn above ClickDisablePatch (PLAY/CLAIM/SCAN/Print check) are locked; Info + user info stay open.
    // Buttons are assigned in the Inspector (buttonsLockedWhenBlocked).
    private void SetGameButtons(bool on)
    {
        // A null array leaves nothing to lock, and null entries are skipped.
        if (buttonsLockedWhenBlocked == null) return;
        foreach (Button btn in buttonsLockedWhenBlocked)
            if (btn != null) btn.interactable = on;
    }
    /// <summary>
    /// Hides every banner including the warning popup, so each caller ends up showing a single
    /// banner.
    /// </summary>
    private void HideAllMessages()
    {
        PlaceYourBetMessage.SetActive(false);
        BetPlaceLastCall.SetActive(false);
        BetNoMoreBets.SetActive(false);
        BetPlaceSuccess.SetActive(false);
        BetPleaseWait.SetActive(false);
        minMaxBetWarningPopup.SetActive(false);
    }
    /// <summary>
    /// Removes the overlay but, unlike ApplyTimer, leaves the locked buttons as they are.
    /// </summary>
    private void ShowPlaceYourBetMsg()
    {
        HideAllMessages();
        ClickDisablePatch.SetActive(false);
        PlaceYourBetMessage.SetActive(true);
        Debug.Log("Spin 97 :: Timer is more than 25 seconds :: show the message (please place your bet)");
    }
    private void ShowBetPlaceSuccessMsg()
    {
        HideAllMessages();
        BetPlaceSuccess.SetActive(true);
        Debug.Log("Spin 97 :: Timer is less than 10 seconds :: lock the user and show the message (bet placed success)");
    }
    private void ShowBetPlaceLastCallMsg()
    {
        HideAllMessages();
        ClickDisablePatch.SetActive(false);
        BetPlaceLastCall.SetActive(true);
        Debug.Log("Spin 97 :: Timer is less than 25 seconds :: show the message (last chance to bet)");
    }
    private void ShowNoMoreBetsMsg()
    {
        HideAllMessages();
        ClickDisablePatch.SetActive(true);
        BetNoMoreBets.SetActive(true);
        Debug.Log("Spin 97 :: Timer is less than 10 seconds :: no more");
    }
    /// <summary>
    /// Called when joining at or after the bet-open second; it shows the overlay and replaces every
    /// banner with the wait banner.
    /// </summary>
    private void ShowPleaseWaitMsg()
    {
        HideAllMessages();
        ClickDisablePatch.SetActive(true);
        BetPleaseWait.SetActive(true);
        Debug.Log("Spin 97 :: Timer is less than 0 seconds :: lock the user and show the message (please wait)");
    }
    private void ShowClickDisablePatch()
    {
        HideAllMessages();
        ClickDisablePatch.SetActive(true);
    }
    private void SetWinningSlotHistory(int[] winning_slot_history)
    {
        // Same mapping as GameHistory: entry i fills label count-1-i, and extra labels keep their
        // text.
        int count = winningSlotHistory.Count;
        for (int i = 0; i < count && i < winning_slot_history.Length; i++)
            winningSlotHistory[count - 1 - i].text = WinningSlotString(winning_slot_history[i]);
    }
    private string WinningSlotString(int winningSlot)
    {
        // 0, 1 and any value outside 2 to 4 show "N"; 2, 3 and 4 show their multiplier.
        switch (winningSlot)
        {
            case 0: return "N";
            case 1: return "N";
            case 2: return "2X";
            case 3: return "3X";
            case 4: return "4X";
            default: return "N";
        }
    }
    public void GoToLobby()
    {
        ButtonClick.Play();
        Spin95_BetManager.gameCount = 0;
        SendSessionRequest("leave_me_from_spin_95_timer");
        Globe.Draw_Id = null;
        Globe.Barcode = null;
        // A pending total of at least 1 is credited back to the locally stored balance before
        // leaving; the leave request itself carries no bet data.
        if (Spin95_BetManager.Instance.TotalBetAmount >= 1)
        {
            DataHandler.Instance.GetUserDetails().coin_balance = DataHandler.Instance.GetUserDetails().coin_balance + Spin95_BetManager.Instance.TotalBetAmount;
        }
        // Unloads this scene and loads the lobby additively; OnDisable then unsubscribes the
        // handlers and stops the timer.
        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene("Lobby", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
    public void Logout()
    {
        Receiver.isLoginSuccess = false;
        // Unlike SendSessionRequest, this message also carries the device and software fields and
        // is sent even when the session key is empty.
        string jsonData = "{\"msg\":\"logout_me\",\"session_key\":\"" + Globe.SessionKey + "\",\"CONNECTIVITY_DEVICE\":\"" + Receiver.connectDevice + "\",\"soft\":\"" + Receiver.Software + "\"}";
        SendServerMsg.SendMsg(jsonData);
        MainController.Instance.UnloadSceneAsync(gameObject.scene.name);
        MainController.Instance.LoadScene("MainMenu", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        // Dispatched last, after the logout message is sent and the scene change has started.
        EventDispatcher.Instance.Dispatch("SOCKET_RESET");
    }
}
