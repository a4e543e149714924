/*
 * Drives the scan-and-claim screen for lucky card tickets. A barcode or ACK number comes from
 * typing, F8 or a scanner, is built into a JSON request and is sent through SendServerMsg. Server
 * replies arrive as dispatcher events and fill the ticket panel, the message popup, the report and
 * the coin balance. Requests and replies share state through static Globe fields: a scan stores
 * Globe.Scan_BarCode, a ticket reply stores SD_ack_no, SD_bet and the claim text, and the claim,
 * cancel and reprint buttons then act on those stored values. Handlers are live only between
 * OnEnable and OnDisable.
 */
using System;
using System.Globalization;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LuckyCardScanController : MonoBehaviour
{
    [Header("Inline ACK No box (main screen, under SCAN [F8])")]
    [SerializeField] private TMP_InputField AckNoInput;

    [Header("Scan_Detail - barcode entry")]
    [SerializeField] private GameObject Scan_Detail;
    [SerializeField] private TMP_InputField BarCodeInput;
    [SerializeField] private TextMeshProUGUI AckNoText;

    [Header("Scan_Rec_Details - scanned ticket")]
    [SerializeField] private GameObject Scan_Rec_Details;
    [SerializeField] private TextMeshProUGUI RecBarCode;
    [SerializeField] private TextMeshProUGUI RecAckNo;
    [SerializeField] private TextMeshProUGUI RecBetText;
    [SerializeField] private TextMeshProUGUI RecWinAmt;
    [SerializeField] private TextMeshProUGUI RecClaimMsg;

    [SerializeField] private GameObject Claim_mc;
    [SerializeField] private GameObject Cancel_mc;
    [SerializeField] private GameObject Reprint_mc;
    /// <summary>
    /// Parent for the generated card grid; BuildCardGrid destroys all its children before adding
    /// new ones.
    /// </summary>
    [SerializeField] private RectTransform scont;
    /// <summary>
    /// ClaimDetail draws card images only when this array has exactly 3 entries and suitSprites has
    /// exactly 4; otherwise only the amount text appears.
    /// </summary>
    [SerializeField] private Sprite[] rankSprites;   // 3 ranks
    [SerializeField] private Sprite[] suitSprites;   // 4 suits
    [SerializeField] private TMP_FontAsset cardFont;
    [Header("Scan_Msg - generic message")]
    [SerializeField] private GameObject Scan_Msg;
    [SerializeField] private TextMeshProUGUI Scan_Msg_Text;

    [Header("Report")]
    [SerializeField] private GameObject Report_Send;
    [SerializeField] private TextMeshProUGUI SDate_txt;
    [SerializeField] private TextMeshProUGUI EDate_txt;
    [SerializeField] private GameObject Report_Det;
    [SerializeField] private TextMeshProUGUI Rep_txt;

    [Header("Response_Error")]
    [SerializeField] private GameObject Response_Error;
    [SerializeField] private TextMeshProUGUI Disc_Msg;

    [Header("Toggles (AS3 gotoAndStop 1=off / 2=on)")]
    [SerializeField] private Image Print_Check;
    [SerializeField] private Image AC_Check;
    [SerializeField] private Sprite ToggleOff;
    [SerializeField] private Sprite ToggleOn;

    /// <summary>
    /// Scanner input helper whose Tick is called every frame from Update with SendScanBarcode as
    /// the callback.
    /// </summary>
    private readonly BarcodeAutoScanner autoScan = new BarcodeAutoScanner();
    /// <summary>
    /// Raw WinningAmount text from the last ticket reply, shown as-is in RecWinAmt. The parsed
    /// number goes to Globe.SD_winning_amt instead.
    /// </summary>
    private string winText = "";

    private void OnEnable()
    {
        // Every name subscribed here is unsubscribed in OnDisable with the same method group. Keep
        // the two lists matched, or a disabled controller keeps receiving events.
        EventDispatcher ev = EventDispatcher.Instance;
        ev.Subscribe<string>("LC_SCAN_DETAILS_FETCH", OnScanDetailsFetched);
        ev.Subscribe<string>("LC_FETCHED_BET_DETAILS", OnFetchedBetDetails);
        ev.Subscribe<string>("LC_CLAIM_SUCCESS", OnClaimSuccess);
        ev.Subscribe<string>("LC_ALREADY_CLAIMED", OnAlreadyClaimed);
        ev.Subscribe<string>("LC_CLAIM_TIME_NOT_COME", OnClaimTimeNotCome);
        ev.Subscribe<string>("LC_ALL_CLAIM_SUCCESS", OnAllClaimSuccess);
        ev.Subscribe<string>("LC_ALL_CLAIM_ALREADY", OnAllClaimAlready);
        ev.Subscribe<string>("LC_AUTO_CLAIM_COINS", OnAutoClaimCoins);
        ev.Subscribe<string>("LC_TICKET_ID_WRONG", OnTicketIdWrong);
        ev.Subscribe<string>("LC_TICKET_CANCELLED", OnTicketCancelled);
        ev.Subscribe<string>("LC_ALREADY_CANCELLED", OnAlreadyCancelled);
        ev.Subscribe<string>("LC_BARCODE_MISMATCH", OnBarcodeMismatch);
        ev.Subscribe<string>("LC_BET_CANCELLED", OnBetCancelled);
        ev.Subscribe<string>("LC_REPRINT_DETAILS", OnReprintDetails);
        ev.Subscribe<string>("LC_REPORT", OnReport);
        ev.Subscribe<string>("LC_GAME_TIME_OVER", OnGameTimeOver);
        // Re-syncs both toggle images with the stored Globe flags each time the controller is
        // enabled.
        ApplyToggle(Print_Check, Globe.Lucky_Print_Check);
        ApplyToggle(AC_Check, Globe.Lucky_Auto_Claim);
    }

    private void OnDisable()
    {
        EventDispatcher ev = EventDispatcher.Instance;
        ev.Unsubscribe<string>("LC_SCAN_DETAILS_FETCH", OnScanDetailsFetched);
        ev.Unsubscribe<string>("LC_FETCHED_BET_DETAILS", OnFetchedBetDetails);
        ev.Unsubscribe<string>("LC_CLAIM_SUCCESS", OnClaimSuccess);
        ev.Unsubscribe<string>("LC_ALREADY_CLAIMED", OnAlreadyClaimed);
        ev.Unsubscribe<string>("LC_CLAIM_TIME_NOT_COME", OnClaimTimeNotCome);
        ev.Unsubscribe<string>("LC_ALL_CLAIM_SUCCESS", OnAllClaimSuccess);
        ev.Unsubscribe<string>("LC_ALL_CLAIM_ALREADY", OnAllClaimAlready);
        ev.Unsubscribe<string>("LC_AUTO_CLAIM_COINS", OnAutoClaimCoins);
        ev.Unsubscribe<string>("LC_TICKET_ID_WRONG", OnTicketIdWrong);
        ev.Unsubscribe<string>("LC_TICKET_CANCELLED", OnTicketCancelled);
        ev.Unsubscribe<string>("LC_ALREADY_CANCELLED", OnAlreadyCancelled);
        ev.Unsubscribe<string>("LC_BARCODE_MISMATCH", OnBarcodeMismatch);
        ev.Unsubscribe<string>("LC_BET_CANCELLED", OnBetCancelled);
        ev.Unsubscribe<string>("LC_REPRINT_DETAILS", OnReprintDetails);
        ev.Unsubscribe<string>("LC_REPORT", OnReport);
        ev.Unsubscribe<string>("LC_GAME_TIME_OVER", OnGameTimeOver);
    }

    /// <summary>
    /// Polls input every frame: F8 opens the entry panel, and scanner input goes straight to the
    /// scan_details path without the OK button.
    /// </summary>
    private void Update()
    {
        // AS3: if (e.keyCode == 289) openForm() -> SCAN command (F8)
        if (Input.GetKeyDown(KeyCode.F8)) OpenScanPanel();
        // USB gun scan arrives as keystrokes + Enter -> auto-open detail
        autoScan.Tick(SendScanBarcode);
    }

    /// <summary>SCAN command (F8): clear and open the barcode entry panel.</summary>
    public void OpenScanPanel()
    {
        // Clears leftovers from the previous scan so a new entry starts empty.
        if (BarCodeInput != null) BarCodeInput.text = "";
        if (AckNoText != null) AckNoText.text = "";
        Show(Scan_Detail, true);
        FocusBarCode();
    }

    private void FocusBarCode()
    {
        // Prefers a BarcodeInputFocus component when the field has one, and falls back to the
        // plain TMP activation otherwise.
        if (BarCodeInput == null) return;
        var bf = BarCodeInput.GetComponent<BarcodeInputFocus>();
        if (bf != null) bf.Focus();
        else BarCodeInput.ActivateInputField();
    }

    /// <summary>
    /// Claim by typed ACK/barcode: if the barcode box is filled, send
    /// barcode_scan with it; otherwise AS3 claimbyAckNo ->
    /// barcode_scan {ack_no, barcode_no:"barcode_damage"}.
    /// </summary>
    public void ClaimByAckNo()
    {
        // Uses the barcode box first and the ACK box second. When both are filled, only the
        // barcode is sent and the ACK box keeps its text.
        if (!HasSession()) return;
        string barcode = BarCodeInput != null ? BarCodeInput.text.Trim() : "";
        string ack = AckNoInput != null ? AckNoInput.text.Trim() : "";
        if (!string.IsNullOrEmpty(barcode))
        {
            // Remembered so that a later SendClaim can resend the same barcode.
            Globe.Scan_BarCode = barcode;
            Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
                 + ",\"barcode_no\":\"" + barcode
                 + "\",\"session_key\":\"" + Globe.SessionKey + "\"}");
            if (BarCodeInput != null) BarCodeInput.text = "";
        }
        else if (!string.IsNullOrEmpty(ack))
        {
            // When no barcode is available, the ACK number is sent with the literal barcode_no
            // "barcode_damage" in the same barcode_scan message.
            Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
                 + ",\"ack_no\":\"" + ack
                 + "\",\"barcode_no\":\"barcode_damage\",\"session_key\":\""
                 + Globe.SessionKey + "\"}");
        }
        else
        {
            ShowMessage("Pls Give Claim Details");
        }
    }

    /// <summary>
    /// Formatted with the invariant culture so the number is written into the JSON without
    /// locale-specific separators.
    /// </summary>
    private static string AgentId =>
        Globe.Agent_ID.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Shared guard for the request senders. It returns false and logs a warning, with no user
    /// message, when the session key is null or empty.
    /// </summary>
    private static bool HasSession()
    {
        if (!string.IsNullOrEmpty(Globe.SessionKey)) return true;
        Debug.LogWarning("LuckyCardScan: no session key, request not sent");
        return false;
    }

    private void ClearAckInput()
    {
        if (AckNoInput != null) AckNoInput.text = "";
    }

    // ---------------------------------------------------- button wiring

    public void CloseScanPanel() { Show(Scan_Detail, false); }
    public void CloseScanRec()   { Show(Scan_Rec_Details, false); }
    public void CloseScanMsg()   { Show(Scan_Msg, false); }

    /// <summary>
    /// Closes all three scan popups at once: entry, ticket record and message.
    /// </summary>
    public void HideScanPopups()
    {
        Show(Scan_Detail, false);
        Show(Scan_Rec_Details, false);
        Show(Scan_Msg, false);
    }
    public void CloseReportSend() { Show(Report_Send, false); }
    public void CloseReportDet()  { Show(Report_Det, false); }
    public void CloseResponseError() { Show(Response_Error, false); }

    /// <summary>AS3 getBarCode: OK button -> scan_details when filled, else "Pls Give Claim Details".</summary>
    public void SendScan()
    {
        // Trims the entered text and removes zero-width space characters (U+200B) before the empty
        // check, so a box holding only those counts as empty.
        string barcode = BarCodeInput != null ? BarCodeInput.text.Trim().Replace("\u200B", "") : "";
        if (string.IsNullOrEmpty(barcode))
        {
            ShowMessage("Pls Give Claim Details");
            return;
        }
        SendScanBarcode(barcode);
    }

    /// <summary>
    /// Common path for the OK button and the scanner callback. The prefix check comes before the
    /// session check, so a wrong barcode shows "Barcode Mismatch" even without a session.
    /// </summary>
    private void SendScanBarcode(string barcode)
    {
        // AS3: only barcodes whose prefix is "lc" are accepted for checking.
        if (!barcode.StartsWith("lc"))
        {
            // The entry panel closes on a mismatch so the message popup is not covered by it.
            Show(Scan_Detail, false);
            ShowMessage("Barcode Mismatch");
            return;
        }
        if (!HasSession()) return;
        Globe.Scan_BarCode = barcode;
        // Only scan_details is requested here. The reply fires LC_SCAN_DETAILS_FETCH, which fills
        // the ticket panel that the claim, cancel and reprint buttons read from.
        Send("{\"msg\":\"scan_details\",\"agent_id\":" + AgentId
             + ",\"barcode_no\":\"" + barcode
             + "\",\"session_key\":\"" + Globe.SessionKey + "\"}");
        if (BarCodeInput != null) BarCodeInput.text = "";
    }

    /// <summary>AS3 claim1: send claim (barcode_scan with the last scanned barcode).</summary>
    public void SendClaim()
    {
        // SD_ack_no is set only by ReadTicket or OnReprintDetails, so the claim button silently
        // does nothing until a ticket has been fetched.
        if (string.IsNullOrEmpty(Globe.SD_ack_no)) return;
        if (!HasSession()) return;
        // Resends the barcode stored by the last scan or ClaimByAckNo as barcode_scan, the message
        // the server treats as a claim.
        Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
             + ",\"barcode_no\":\"" + Globe.Scan_BarCode
             + "\",\"session_key\":\"" + Globe.SessionKey + "\"}");
    }

    /// <summary>AS3 cancel1: send cancel_Ticket for the current ticket.</summary>
    public void SendTicketCancel()
    {
        if (string.IsNullOrEmpty(Globe.SD_ack_no))
        {
            ShowMessage("No Current Bet To cancel");
            return;
        }
        if (!HasSession()) return;
        // Identifies the ticket by its ACK number and sends an empty barcode_no.
        Send("{\"msg\":\"cancel_Ticket\",\"ack_no\":\"" + Globe.SD_ack_no
             + "\",\"barcode_no\":\"\",\"session_key\":\""
             + Globe.SessionKey + "\"}");
    }

    /// <summary>AS3 reprins2: reprint the current ticket.</summary>
    public void SendReprint()
    {
        if (string.IsNullOrEmpty(Globe.SD_ack_no))
        {
            ShowMessage("Ticket Id Wrong");
            return;
        }
        // Checks the session inline instead of calling HasSession; the effect is the same, only
        // the log text differs.
        if (string.IsNullOrEmpty(Globe.SessionKey))
        {
            Debug.LogWarning("LuckyCardScan: no session key, reprint not sent");
            return;
        }
        // AS3: {"session_key":..,"ack_no":..,"msg":"rePrint","agent_id":..}
        Send("{\"session_key\":\"" + Globe.SessionKey
             + "\",\"ack_no\":\"" + Globe.SD_ack_no
             + "\",\"msg\":\"rePrint\",\"agent_id\":"
             + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture) + "}");
    }

    /// <summary>AS3 report1: send report_summary for the entered date range.</summary>
    public void SendReport()
    {
        // The date strings are taken exactly as displayed in the two text fields and stored in
        // Globe before sending.
        Globe.Start_date = SDate_txt != null ? SDate_txt.text : "";
        Globe.End_date = EDate_txt != null ? EDate_txt.text : "";
        Send("{\"msg\":\"report_summary\",\"session_key\":\"" + Globe.SessionKey
             + "\",\"start_date\":\"" + Globe.Start_date
             + "\",\"end_date\":\"" + Globe.End_date + "\"}");
    }

    public void OpenReportSend() { Show(Report_Send, true); }

    /// <summary>AS3 print_check toggle.</summary>
    public void TogglePrintCheck()
    {
        // Flips the stored flag first, then redraws the image from it, so the image always shows
        // the stored value.
        Globe.Lucky_Print_Check = !Globe.Lucky_Print_Check;
        ApplyToggle(Print_Check, Globe.Lucky_Print_Check);
    }

    /// <summary>AS3 AC_check toggle.</summary>
    public void ToggleAutoClaim()
    {
        Globe.Lucky_Auto_Claim = !Globe.Lucky_Auto_Claim;
        ApplyToggle(AC_Check, Globe.Lucky_Auto_Claim);
    }

    public void ShowResponseError(string message)
    {
        if (Disc_Msg != null) Disc_Msg.text = message;
        Show(Response_Error, true);
        // Moved to the last sibling so the error draws above the other panels under the same
        // parent.
        if (Response_Error != null) Response_Error.transform.SetAsLastSibling();
    }

    public void ShowScanMessage(string message)
    {
        ShowMessage(message);
    }

    // ----------------------------------------------------------- server

    /// <summary>AS3 handleresult scan_details/LC_scan_details_fetch -> rec popup + claim/cancel visibility.</summary>
    private void OnScanDetailsFetched(string json)
    {
        // A reply that is not valid JSON is logged by Parse and otherwise ignored, leaving the
        // current panels unchanged.
        JObject o = Parse(json);
        if (o == null) return;
        // Draw_Id comes from the ack_no field, while ReadTicket fills SD_ack_no from TicketId.
        Globe.Draw_Id = Str(o["ack_no"]);
        ReadTicket(o);
        InfoPageController info = FindObjectOfType<InfoPageController>();
        // When the info page is open, the ticket is shown without the claim, cancel and reprint
        // buttons, and the page's history is refreshed instead.
        bool infoOpen = info != null && info.IsOpen;
        Show(Claim_mc, !infoOpen);
        Show(Cancel_mc, !infoOpen);
        Show(Reprint_mc, !infoOpen);
        if (infoOpen) info.RefreshHistory();
        Show(Scan_Detail, false);
        ShowRecDetails();
    }

    /// <summary>
    /// Shows a ticket for viewing only: all three action buttons are hidden whatever the ticket
    /// state.
    /// </summary>
    private void OnFetchedBetDetails(string json)
    {
        JObject o = Parse(json);
        if (o == null) return;
        ReadTicket(o);
        Show(Cancel_mc, false);
        Show(Claim_mc, false);
        Show(Reprint_mc, false);
        Show(Scan_Detail, false);
        ShowRecDetails();
    }

    /// <summary>
    /// Copies a ticket reply into Globe and winText; missing or null fields become empty strings
    /// through Str.
    /// </summary>
    private void ReadTicket(JObject o)
    {
        Globe.SD_ack_no = Str(o["TicketId"]);
        Globe.SD_barcode_no = Str(o["BarCode"]);
        Globe.SD_bet = Str(o["Bets"]);
        winText = Str(o["WinningAmount"]);
        double win;
        // The parse result is ignored, so an empty or non-numeric WinningAmount leaves win at 0.
        double.TryParse(winText, NumberStyles.Float, CultureInfo.InvariantCulture, out win);
        Globe.SD_winning_amt = win;
        string claim = Str(o["claim_msg"]);
        // Maps server codes to display text: "YES" becomes "Claimed", "NO" becomes "NOT CLAIMED",
        // "Ticket_Was_Cancelled" becomes "Ticket Cancelled", and any other value is shown
        // unchanged.
        Globe.Claim_Msg = claim == "YES" ? "Claimed"
            : (claim == "NO" ? "NOT CLAIMED"
            : (claim == "Ticket_Was_Cancelled" ? "Ticket Cancelled" : claim));
    }

    private void ShowRecDetails()
    {
        if (RecAckNo != null) RecAckNo.text = Globe.SD_ack_no;
        if (RecClaimMsg != null) RecClaimMsg.text = Globe.Claim_Msg;
        if (RecWinAmt != null) RecWinAmt.text = winText;
        // Rebuilds the card grid from the stored bet string before the panel is shown and raised
        // above its siblings.
        BuildCardGrid(Globe.SD_bet);
        Show(Scan_Rec_Details, true);
        if (Scan_Rec_Details != null) Scan_Rec_Details.transform.SetAsLastSibling();
    }

    // AS3 getDetails(): tickets in groups of 4; each shows card code + amount; amount "0.0" skipped
    private void BuildCardGrid(string bets)
    {
        // Old cards are destroyed first, so an empty or missing bet string leaves an empty grid.
        if (scont == null) return;
        for (int i = scont.childCount - 1; i >= 0; i--)
            Destroy(scont.GetChild(i).gameObject);
        if (string.IsNullOrEmpty(bets)) return;

        string[] parts = bets.Split(',');
        float x = 0f, y = 0f;
        int shown = 0;
        for (int i = 0; i < parts.Length; i++)
        {
            // Each comma-separated entry is card~amount. An entry without "~" is skipped and takes
            // no slot.
            string[] tok = parts[i].Split('~');
            if (tok.Length >= 2)
            {
                string amt = tok[1].Trim();
                // The comparison is on text, so "0" or "0.00" are still drawn; only the exact
                // "0.0" is dropped.
                if (amt != "0.0")
                {
                    int card;
                    if (int.TryParse(tok[0].Trim(), out card))
                        ClaimDetail(x, y, card, amt);
                    // Slots are 325 wide and rows 120 tall, four per row. For
                    // "0~10,1~0.0,2~5,3~1,4~2,5~3", entry 1 is skipped; the other five go to x 0,
                    // 325, 650 and 975, then the fifth wraps to (0, 120). An amount with an
                    // unparsable card number still advances the slot, leaving a gap.
                    x += 325f;
                    if (++shown % 4 == 0) { x = 0f; y += 120f; }
                }
            }
        }
    }

    // Claim_Detail: rank + suit composed card with the amount text box next to it.
    private void ClaimDetail(float x, float y, int card, string amt)
    {
        // Each ticket is a 300 by 50 box at its grid slot; the card images and amount text are
        // placed relative to it.
        RectTransform box = NewRect("Claim_Detail", scont, x, y, 300f, 50f);
        if (rankSprites != null && rankSprites.Length == 3
         && suitSprites != null && suitSprites.Length == 4
         && card >= 0 && card < 12)
        {
            // Card numbers 0 to 11 split into rank and suit. For example, card 7 gives rank 7/4 =
            // 1 and suit 7%4 = 3.
            int rank = card / 4;
            int suit = card % 4;
            Sprite rs = rankSprites[rank];
            Sprite ss = suitSprites[suit];
            if (rs != null)
            {
                // Target size comes from the shared H1Rank table, scaled by the same 0.2928 factor
                // used for every table value in this method.
                float w = InfoPageController.H1Rank[rank, 2] * 0.2928f;
                float h = InfoPageController.H1Rank[rank, 3] * 0.2928f;
                float p = InfoPageController.GlowPad(rs);
                // The sprite has GlowPad pixels of padding on each side. These factors scale its
                // inner area to exactly w by h.
                float sx = w / (rs.rect.width - p * 2f), sy = h / (rs.rect.height - p * 2f);
                // Moves the image left and up by the scaled padding and enlarges it by twice that,
                // so the padded glow spreads around the target box instead of shrinking the card.
                Pic(box, rs, 10.43f + InfoPageController.H1Rank[rank, 0] * 0.2928f - p * sx,
                         0.0f + InfoPageController.H1Rank[rank, 1] * 0.2928f - p * sy,
                         w + p * 2f * sx, h + p * 2f * sy);
            }
            // Suit images use H1Suit directly, with no padding correction.
            if (ss != null)
                Pic(box, ss, 10.43f + InfoPageController.H1Suit[suit, 0] * 0.2928f,
                             0.0f + InfoPageController.H1Suit[suit, 1] * 0.2928f,
                             InfoPageController.H1Suit[suit, 2] * 0.2928f,
                             InfoPageController.H1Suit[suit, 3] * 0.2928f);
        }
        // amount text box: size 30, white
        TextMeshProUGUI t =
            NewRect("Dtime", box, 95.65f, 2f, 116.7f, 36f).gameObject.AddComponent<TextMeshProUGUI>();
        if (cardFont != null) t.font = cardFont;
        t.text = amt;
        t.fontSize = 30f;
        t.color = Color.white;
        t.alignment = TextAlignmentOptions.Left;
        t.raycastTarget = false;
    }

    /// <summary>Top-left anchored box at (x, y) with the given size.</summary>
    private static RectTransform NewRect(string n, Transform parent, float x, float y, float w, float h)
    {
        // Parent and anchor are both top-left, so x grows right and y grows down. y is negated
        // because UI y grows upward.
        var rt = new GameObject(n, typeof(RectTransform)).transform as RectTransform;
        // Passing false keeps the local layout values instead of converting from world space.
        rt.SetParent(parent, false);
        rt.pivot = new Vector2(0f, 1f);
        rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    private static void Pic(RectTransform parent, Sprite sp, float x, float y, float w, float h)
    {
        var rt = NewRect(sp.name, parent, x, y, w, h);
        // Images are created without raycast targets so the generated cards never block clicks on
        // the panel buttons.
        var img = rt.gameObject.AddComponent<Image>();
        img.sprite = sp;
        img.preserveAspect = false;
        img.raycastTarget = false;
    }

    private static JObject Parse(string json)
    {
        // Returns null instead of throwing, so every caller must check for null before reading
        // fields.
        try { return JObject.Parse(json); }
        catch (Exception e) { Debug.LogWarning("Scan: bad JSON " + e.Message); return null; }
    }

    private static string Str(JToken t)
    {
        // Missing tokens and JSON null both read as "". Scalar values are formatted with the
        // invariant culture, and objects or arrays fall back to their JSON text.
        if (t == null || t.Type == JTokenType.Null) return "";
        JValue v = t as JValue;
        return v == null ? t.ToString() : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Updates the balance, clears the ACK box used for the claim, then shows the message.
    /// </summary>
    private void OnClaimSuccess(string json)
    {
        ApplyCoinUpdate(json);
        ClearAckInput();
        ShowMessage("Successfully Claimed");
    }

    private void OnAlreadyClaimed(string json) { ShowMessage("Already Claimed"); }
    private void OnClaimTimeNotCome(string json) { ShowMessage("Claim Time Not Reached"); }

    private void OnAllClaimSuccess(string json)
    {
        ApplyCoinUpdate(json);
        ShowMessage("All Tickets Claimed");
    }
    private void OnAllClaimAlready(string json)
    {
        ApplyCoinUpdate(json);
        ShowMessage("Already Claimed");
    }

    /// <summary>
    /// Only updates the balance; no message is shown.
    /// </summary>
    private void OnAutoClaimCoins(string json) { ApplyCoinUpdate(json); }

    private void OnTicketIdWrong(string json) { ShowMessage("Ticket Id Wrong"); }
    private void OnBarcodeMismatch(string json) { ShowMessage("Barcode Mismatch"); }

    /// <summary>
    /// Also closes the ticket record panel after reporting the cancellation.
    /// </summary>
    private void OnTicketCancelled(string json)
    {
        ApplyCoinUpdate(json);
        ClearAckInput();
        ShowMessage("Ticket Was Cancelled");
        Show(Scan_Rec_Details, false);
    }
    private void OnAlreadyCancelled(string json) { ShowMessage("Already Cancelled"); }
    private void OnGameTimeOver(string json) { ShowMessage("game_time_over"); } // AS3 literal

    private void OnBetCancelled(string json)
    {
        ApplyCoinUpdate(json);
        ShowMessage("Bet Cancelled");
        // The history is refreshed only when the info page exists and is open.
        InfoPageController info = FindObjectOfType<InfoPageController>();
        if (info != null && info.IsOpen) info.RefreshHistory();
    }

    /// <summary>
    /// AS3 handleresult/LC_Re: TicketId/Bets/BarCode/TotalBet/TicketTime/DrawTime
    /// split into the GameGlobe-style print fields, then printed.
    /// </summary>
    private void OnReprintDetails(string json)
    {
        // Refills the Globe print fields from the reply, then hands them to Printer.LuckyPrint
        // with the heading "REPRINT".
        JObject o = Parse(json);
        if (o == null) return;
        Globe.SD_ack_no = Str(o["TicketId"]);
        Globe.SD_bet = Str(o["Bets"]);
        Globe.Barcode = Str(o["BarCode"]);
        double tb;
        double.TryParse(Str(o["TotalBet"]), NumberStyles.Float,
            CultureInfo.InvariantCulture, out tb);
        Globe.SD_total_bet = tb;
        Globe.Lucky_TicketTime_Print = Str(o["TicketTime"]);
        Globe.Lucky_DrawTime_print = Str(o["DrawTime"]);
        // The list is cleared first so entries from an earlier print do not carry over.
        Globe.LuckyBetPrint.Clear();
        var amounts = new System.Collections.Generic.List<double>();
        // Unlike the grid, every entry is kept, including zero amounts and entries without "~",
        // which give "" and 0. Both lists therefore keep one item per entry, in order.
        foreach (string part in Globe.SD_bet.Split(','))
        {
            string[] tok = part.Split('~');
            string amt = tok.Length > 1 ? tok[1].Trim() : "";
            Globe.LuckyBetPrint.Add(amt);
            double d;
            double.TryParse(amt, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            amounts.Add(d);
        }
        // TicketTime is split as date, a space, then colon-separated time. dt[0] always exists
        // because Split returns at least one element; without a space, the whole string is used as
        // the date and all time parts become 0.
        string[] dt = Globe.Lucky_TicketTime_Print.Split(' ');
        string[] time = dt.Length > 1 ? dt[1].Split(':') : new string[0];
        Printer.LuckyPrint("REPRINT", amounts, Globe.SD_total_bet,
            Globe.SD_ack_no, dt[0],
            TimePart(time, 0), TimePart(time, 1), TimePart(time, 2),
            Globe.Lucky_DrawTime_print);
    }

    /// <summary>
    /// Returns the i-th time field as a number. For "14:05:09" the parts are 14, 5 and 9; a missing
    /// or unparsable part gives 0.0.
    /// </summary>
    private static double TimePart(string[] t, int i)
    {
        double d;
        return i < t.Length && double.TryParse(t[i], NumberStyles.Float,
            CultureInfo.InvariantCulture, out d) ? d : 0.0;
    }

    /// <summary>AS3 handleresult/LC_report: fill + show Rep_txt.</summary>
    private void OnReport(string json)
    {
        // Parsed with JsonUtility into ReportDetail rather than through Parse, so a bad reply is
        // not caught by this method.
        ReportDetail r = JsonUtility.FromJson<ReportDetail>(json);
        if (r == null) return;
        if (Rep_txt != null)
            Rep_txt.text = "Total Play : " + r.total_play + "\nTotal Won  : "
                + r.total_won + "\nTickets    : " + r.ticket_count;
        // Swaps the date-entry panel for the result panel.
        Show(Report_Send, false);
        Show(Report_Det, true);
    }

    /// <summary>AS3 coin block: only applied when balance is present and positive.</summary>
    private void ApplyCoinUpdate(string json)
    {
        // Balance is read from the same event JSON that triggered the handler; a value of zero or
        // less leaves the stored coins unchanged.
        CoinUpdate c = JsonUtility.FromJson<CoinUpdate>(json);
        if (c == null) return;
        if (c.Balance > 0)
        {
            // Rounded to two decimals, for example 10.126 becomes 10.13, and copied into the bet
            // manager's total when that instance exists.
            Globe.userCoins = Math.Round(c.Balance, 2);
            if (Lucky_Card_BetManager.Instance != null)
                Lucky_Card_BetManager.Instance.totalAmount = Globe.userCoins;
        }
    }

    private void ShowMessage(string msg)
    {
        // Reuses one message popup: the new text replaces any earlier message, and the popup is
        // raised above its siblings.
        if (Scan_Msg_Text != null) Scan_Msg_Text.text = msg;
        Show(Scan_Msg, true);
        if (Scan_Msg != null) Scan_Msg.transform.SetAsLastSibling();
    }

    /// <summary>ON = full brightness, OFF = dim; a "Tick" child, when present,
    /// is shown or hidden instead.</summary>
    private void ApplyToggle(Image img, bool on)
    {
        if (img == null) return;
        // With a "Tick" child, only the tick's visibility changes and the image stays fully
        // opaque.
        Transform tick = img.transform.Find("Tick");
        if (tick != null)
        {
            tick.gameObject.SetActive(on);
            img.color = Color.white;
            return;
        }
        // Without a tick, the sprite is swapped when one is assigned, and the off state is dimmed
        // to 55% alpha.
        if (on && ToggleOn != null) img.sprite = ToggleOn;
        else if (!on && ToggleOff != null) img.sprite = ToggleOff;
        img.color = on ? Color.white : new Color(1f, 1f, 1f, 0.55f);
    }

    private static void Show(GameObject go, bool on)
    {
        // Null-safe, so unassigned inspector references are silently skipped throughout the class.
        if (go != null) go.SetActive(on);
    }

    private static void Send(string json)
    {
        // The session key is masked only in the log line; the sent text keeps it. The empty check
        // is needed because string.Replace throws on an empty search value.
        string logged = string.IsNullOrEmpty(Globe.SessionKey) ? json : json.Replace(Globe.SessionKey, "***");
        Debug.Log("LuckyCardScan -> " + logged);
        SendServerMsg.SendMsg(json);
    }
}
