/*
 * Runs the scan-and-claim panel for Spin 95 tickets: it turns keyboard-wedge scanner input or
 * typed entries into JSON requests, and it turns the backend replies, which arrive through
 * EventDispatcher subscriptions, into dialogs, a bet grid, balance updates and reprints. Each
 * reply handler first parses its payload, then stores the ticket in shared Globe fields such as
 * SD_ack_no and Scan_BarCode. Claim, cancel and reprint later read those fields, so they only work
 * after a scan reply has filled them. Claim All fans out one barcode_scan per unclaimed winner and
 * keeps a pending count, so the per-ticket replies are reported once, as a single result.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Spin 95 scan & claim panel: barcode entry, the scanned ticket's details and the
/// claim / cancel / reprint buttons.
/// </summary>
public class Spin95ScanController : MonoBehaviour
{
    /// <summary>
    /// Read by ClaimByAckNo when the barcode box is empty; claim, cancel and batch-end replies
    /// clear it.
    /// </summary>
    [Header("Inline ACK No box (main screen, next to CLAIM)")]
    [SerializeField] TMP_InputField AckNoInput;

    [Header("Scan_Detail - barcode entry")]
    [SerializeField] GameObject Scan_Detail;
    [SerializeField] TMP_InputField BarCodeInput;
    [SerializeField] TextMeshProUGUI AckNoText;

    [Header("Scan_Rec_Details - scanned ticket")]
    [SerializeField] GameObject Scan_Rec_Details;
    [SerializeField] TextMeshProUGUI RecAckNo;
    [SerializeField] TextMeshProUGUI RecWinAmt;
    [SerializeField] TextMeshProUGUI RecClaimMsg;
    [SerializeField] GameObject Claim_mc;
    [SerializeField] GameObject Cancel_mc;
    [SerializeField] GameObject Reprint_mc;
    [SerializeField] RectTransform scont;
    [SerializeField] TMP_FontAsset betFont;

    [Header("Scan_Msg - generic message")]
    [SerializeField] GameObject Scan_Msg;
    [SerializeField] TextMeshProUGUI Scan_Msg_Text;

    [Header("Response_Error")]
    [SerializeField] GameObject Response_Error;
    [SerializeField] TextMeshProUGUI Disc_Msg;

    [Header("Toggles")]
    [SerializeField] Image Print_Check;
    [SerializeField] Image AC_Check;

    // A barcode scanner types fast and ends the line with Enter; a person doesn't.
    // So keystrokes are watched while no text box has focus, and a run that ends in
    // Enter and came in fast enough is treated as a scan (SP / LC / TR tickets).
    const float ScanCharGap = 0.3f;
    /// <summary>
    /// After this much idle time a buffered run is finished even without Enter, as
    /// ListenForScanner's last line does.
    /// </summary>
    const float ScanBurstEnd = 0.35f;
    /// <summary>
    /// Shorter runs are dropped by FinishScan, which also keeps its (length - 1) divisor at 9 or
    /// more.
    /// </summary>
    const int ScanMinLength = 10;
    // A scanner floods the keyboard buffer, so the first poll often sees the whole
    // barcode at once - this per-key average works out how fast the line came in.
    const float ScanAvgPerChar = 0.05f;

    /// <summary>
    /// Shared between frames: ListenForScanner fills it, FinishScan empties it, and
    /// RememberFocusedBox only runs while it is empty.
    /// </summary>
    readonly StringBuilder scanBuffer = new StringBuilder();
    float scanLastKey;
    float scanFirstKey;
    /// <summary>
    /// Starts far in the past so the first scan can never fall inside FinishScan's 2-second repeat
    /// window.
    /// </summary>
    float lastAutoScanTime = -10f;
    string lastAutoScan;

    // whatever box the cashier had open when the line came in
    TMP_InputField scanBox;
    /// <summary>
    /// Only one of scanBox and scanBoxLegacy is set at a time; scanBoxText is null when neither box
    /// was focused.
    /// </summary>
    InputField scanBoxLegacy;
    string scanBoxText;

    // Claim All sends one barcode_scan per ticket - report once, when the last one lands
    int allClaimPending;
    /// <summary>
    /// Time of the last Claim All fan-out; the 10-second AllClaimTimeout is measured from it in
    /// both OnAllClaimSuccess and AllClaimReply.
    /// </summary>
    float allClaimStarted;
    const float AllClaimTimeout = 10f;
    /// <summary>
    /// Formatted with the invariant culture so the hand-built JSON bodies get a number that does
    /// not depend on the machine's locale.
    /// </summary>
    static string AgentId => Globe.Agent_ID.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Formatted win amount kept from ReadTicket until ShowRecDetails writes it to RecWinAmt.
    /// </summary>
    string winText = "";

    /// <summary>
    /// Every Subscribe here has a matching Unsubscribe in OnDisable, so a disabled panel gets no
    /// replies and no handler is added twice.
    /// </summary>
    void OnEnable()
    {
        var d = EventDispatcher.Instance;
        d.Subscribe<string>("SPIN95_SCAN_DETAILS_FETCH",    OnScanDetailsFetched);
        d.Subscribe<string>("SPIN95_FETCHED_BET_DETAILS",   OnFetchedBetDetails);
        d.Subscribe<string>("SPIN95_REPRINT_DETAILS",       OnReprintDetails);
        d.Subscribe<string>("SPIN95_TICKET_ID_WRONG",       OnTicketIdWrong);
        d.Subscribe<string>("SPIN95_CLAIM_SUCCESS",         OnClaimSuccess);
        d.Subscribe<string>("SPIN95_ALREADY_CLAIMED",       OnAlreadyClaimed);
        d.Subscribe<string>("SPIN95_CLAIM_TIME_NOT_COME",   OnClaimTimeNotCome);
        d.Subscribe<string>("SPIN95_TICKET_CANCELLED",      OnTicketCancelled);
        d.Subscribe<string>("SPIN95_BARCODE_MISMATCH",      OnBarcodeMismatch);
        d.Subscribe<string>("SPIN95_ALREADY_CANCELLED",     OnAlreadyCancelled);
        d.Subscribe<string>("SPIN95_BET_CANCELLED",         OnBetCancelled);
        d.Subscribe<string>("SPIN95_GAME_TIME_OVER",        OnGameTimeOver);
        d.Subscribe<string>("SPIN95_ALL_CLAIM_SUCCESS",     OnAllClaimSuccess);

        // Reapplies the look from Globe, so the toggles show the saved state each time the panel
        // is enabled.
        ApplyToggle(Print_Check, Globe.Spin95_Print_Check);
        ApplyToggle(AC_Check, Globe.Spin95_Auto_Claim);
    }

    void OnDisable()
    {
        var d = EventDispatcher.Instance;
        d.Unsubscribe<string>("SPIN95_SCAN_DETAILS_FETCH",  OnScanDetailsFetched);
        d.Unsubscribe<string>("SPIN95_FETCHED_BET_DETAILS", OnFetchedBetDetails);
        d.Unsubscribe<string>("SPIN95_REPRINT_DETAILS",     OnReprintDetails);
        d.Unsubscribe<string>("SPIN95_TICKET_ID_WRONG",     OnTicketIdWrong);
        d.Unsubscribe<string>("SPIN95_CLAIM_SUCCESS",       OnClaimSuccess);
        d.Unsubscribe<string>("SPIN95_ALREADY_CLAIMED",     OnAlreadyClaimed);
        d.Unsubscribe<string>("SPIN95_CLAIM_TIME_NOT_COME", OnClaimTimeNotCome);
        d.Unsubscribe<string>("SPIN95_TICKET_CANCELLED",    OnTicketCancelled);
        d.Unsubscribe<string>("SPIN95_BARCODE_MISMATCH",    OnBarcodeMismatch);
        d.Unsubscribe<string>("SPIN95_ALREADY_CANCELLED",   OnAlreadyCancelled);
        d.Unsubscribe<string>("SPIN95_BET_CANCELLED",       OnBetCancelled);
        d.Unsubscribe<string>("SPIN95_GAME_TIME_OVER",      OnGameTimeOver);
        d.Unsubscribe<string>("SPIN95_ALL_CLAIM_SUCCESS",   OnAllClaimSuccess);
    }

    void Update()
    {
        // F8 opens the entry panel from anywhere, independent of scanner detection.
        if (Input.GetKeyDown(KeyCode.F8)) OpenScanPanel();
        ListenForScanner();
    }

    // Reads raw keystrokes (Input.inputString), not the text box, so the
    // scanner needs no plugin. A focused text box is remembered while idle,
    // so its text can be put back when a scan comes in.
    void ListenForScanner()
    {
        // Anything selected that is not a text box is deselected, so keystrokes are not held by a
        // button or other non-text control.
        var es = EventSystem.current;
        if (es != null && es.currentSelectedGameObject != null
            && es.currentSelectedGameObject.GetComponent<TMP_InputField>() == null
            && es.currentSelectedGameObject.GetComponent<InputField>() == null)
        {
            es.SetSelectedGameObject(null);   // a stuck EventSystem eats keystrokes
        }
        float now = Time.unscaledTime;

        string input = Input.inputString;
        // The focused box is only recorded while idle, so the box and its text from before a scan
        // starts are kept and not the text the scan typed into it.
        if (scanBuffer.Length == 0 && string.IsNullOrEmpty(input)) RememberFocusedBox();
        if (!string.IsNullOrEmpty(input))
        {
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                // Enter ends the run right away; control characters other than newlines are
                // dropped.
                if (c == '\n' || c == '\r') { FinishScan(); continue; }
                if (char.IsControl(c)) continue;
                // A pause longer than ScanCharGap between characters drops the partial run and
                // starts a new one from this character.
                if (scanBuffer.Length > 0 && now - scanLastKey > ScanCharGap) scanBuffer.Length = 0;
                if (scanBuffer.Length == 0) scanFirstKey = now;
                scanBuffer.Append(c);
                scanLastKey = now;
            }
            // Returning here means the idle check below only runs on frames with no keystrokes.
            return;
        }
        // A run with no Enter is finished once it has been quiet for ScanBurstEnd.
        if (scanBuffer.Length > 0 && now - scanLastKey > ScanBurstEnd) FinishScan();
    }

    void FinishScan()
    {
        // The buffer is emptied first, so a rejected run leaves nothing behind for the next one.
        string code = scanBuffer.ToString().Trim();
        scanBuffer.Length = 0;

        if (code.Length < ScanMinLength) return;
        // Average seconds per character: 12 characters from 0.0 to 0.2 gives 0.2 / 11 ≈ 0.018,
        // which counts as a scan; over 1.1 s it gives 0.1, which is too slow. A run that arrives
        // whole in one frame gives 0.
        if ((scanLastKey - scanFirstKey) / (code.Length - 1) > ScanAvgPerChar) return; // typed, not scanned

        // The prefix check is case-sensitive. lc and tr codes pass it, but SendScanBarcode then
        // shows Barcode Mismatch for them.
        if (!code.StartsWith("sp") && !code.StartsWith("lc") && !code.StartsWith("tr")) return;

        // Runs before the repeat check, so a repeated scan still gets the box text put back.
        RestoreFocusedBox();

        // The same code read again within 2 seconds is ignored; a different code goes through at
        // once.
        if (code == lastAutoScan && Time.unscaledTime - lastAutoScanTime < 2f) return;
        lastAutoScan = code;
        lastAutoScanTime = Time.unscaledTime;

        Debug.Log("Spin95 auto scan: " + code);
        SendScanBarcode(code);
    }

    /// <summary>
    /// Resets the remembered state first, so a stale box from an earlier frame is never restored.
    /// </summary>
    void RememberFocusedBox()
    {
        scanBox = null;
        scanBoxLegacy = null;
        scanBoxText = null;
        var es = EventSystem.current;
        var go = es != null ? es.currentSelectedGameObject : null;
        if (go == null) return;
        scanBox = go.GetComponent<TMP_InputField>();
        if (scanBox != null) { scanBoxText = scanBox.text; return; }
        scanBoxLegacy = go.GetComponent<InputField>();
        if (scanBoxLegacy != null) scanBoxText = scanBoxLegacy.text;
    }

    // put the remembered text back if the scan cleared the selected box
    void RestoreFocusedBox()
    {
        if (scanBoxText == null) return;
        // The caret is moved to the end so the cashier keeps typing after the restored text.
        if (scanBox != null) { scanBox.text = scanBoxText; scanBox.caretPosition = scanBoxText.Length; return; }
        if (scanBoxLegacy != null) { scanBoxLegacy.text = scanBoxText; scanBoxLegacy.caretPosition = scanBoxText.Length; }
    }

    // ==== Scan panel ====

    public void OpenScanPanel()
    {
        if (BarCodeInput != null) BarCodeInput.text = "";
        if (AckNoText != null) AckNoText.text = "";
        Show(Scan_Detail, true);
        // Moving it to last sibling draws it above the other dialogs under the same parent.
        if (Scan_Detail != null) Scan_Detail.transform.SetAsLastSibling();
        FocusBarCode();
    }

    /// <summary>
    /// Puts the keyboard in the box so the next barcode scan needs no click.
    /// Safe when the panel or the box is missing - there is nothing to type into then.
    /// </summary>
    void FocusBarCode()
    {
        if (BarCodeInput == null) return;
        BarcodeInputFocus barcodeFocus = BarCodeInput.GetComponent<BarcodeInputFocus>();
        if (barcodeFocus != null) { barcodeFocus.Focus(); return; }
        BarCodeInput.ActivateInputField();
    }

    public void CloseScanPanel() => Show(Scan_Detail, false);
    public void CloseScanRec() => Show(Scan_Rec_Details, false);
    public void CloseScanMsg() => Show(Scan_Msg, false);
    public void CloseResponseError() => Show(Response_Error, false);

    // Closes the dialogs but leaves an open ACK info page alone.
    public void HideScanPopups()
    {
        Show(Scan_Detail, false);
        Show(Scan_Rec_Details, false);
        Show(Scan_Msg, false);
    }

    // Keyboard entry: non-empty only, the prefix is checked before sending.
    public void SendScan()
    {
        // Zero-width spaces (U+200B) are removed along with surrounding whitespace before the
        // emptiness check.
        string code = BarCodeInput != null ? BarCodeInput.text.Trim().Replace("\u200B", "") : "";
        if (string.IsNullOrEmpty(code)) { ShowMessage("Pls Give Claim Details"); return; }
        SendScanBarcode(code);
    }

    /// <summary>
    /// Both keyboard entry and auto scan end here. A non-sp code closes the entry panel and shows
    /// the mismatch message without checking the session.
    /// </summary>
    void SendScanBarcode(string barcode)
    {
        if (!barcode.StartsWith("sp"))
        {
            Show(Scan_Detail, false);
            ShowMessage("Barcode Mismatch");
            return;
        }
        if (!HasSession()) return;

        // Kept in Globe because SendClaim claims this barcode later without rereading the box.
        Globe.Scan_BarCode = barcode;
        Send(JsonConvert.SerializeObject(new Spin95ScanRequest
        {
            msg = "scan_details",
            agent_id = (int)Globe.Agent_ID,
            session_key = Globe.SessionKey,
            barcode_no = barcode
        }));
        // The box is cleared only after the request was sent, so a missing session leaves the
        // typed code in place.
        if (BarCodeInput != null) BarCodeInput.text = "";
    }

    // Claim by barcode or by ACK number.
    // A bare ACK number is sent as barcode_scan + barcode_no "barcode_damage".
    public void ClaimByAckNo()
    {
        if (!HasSession()) return;
        string code = BarCodeInput != null ? BarCodeInput.text.Trim() : "";
        string ack = AckNoInput != null ? AckNoInput.text.Trim() : "";
        if (!string.IsNullOrEmpty(code))
        {
            // Stored like a scan, so a later SendClaim reuses this barcode.
            Globe.Scan_BarCode = code;
            // Built by hand; JsonString quotes and escapes the values, so quotes in a code cannot
            // break the JSON.
            Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
                + ",\"barcode_no\":" + JsonString(code) + ",\"session_key\":" + JsonString(Globe.SessionKey) + "}");
            if (BarCodeInput != null) BarCodeInput.text = "";
        }
        else if (!string.IsNullOrEmpty(ack))
        {
            Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
                + ",\"ack_no\":" + JsonString(ack)
                + ",\"barcode_no\":\"barcode_damage\",\"session_key\":" + JsonString(Globe.SessionKey) + "}");
        }
        else
        {
            ShowMessage("Pls Give Claim Details");
        }
    }

    public void SendReprint()
    {
        // SD_ack_no is only set by ReadTicket or OnReprintDetails, so a ticket has to be scanned
        // or fetched first.
        if (string.IsNullOrEmpty(Globe.SD_ack_no)) { ShowMessage("TicketIdWrong"); return; }
        SendTicketRequest("rePrint", Globe.SD_ack_no);
    }

    // Claims the last scanned barcode (Globe.Scan_BarCode).
    public void SendClaim()
    {
        // Returns without a message when no ticket has been read, unlike reprint and cancel.
        if (string.IsNullOrEmpty(Globe.SD_ack_no)) return;
        if (!HasSession()) return;
        Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
            + ",\"barcode_no\":" + JsonString(Globe.Scan_BarCode)
            + ",\"session_key\":" + JsonString(Globe.SessionKey) + "}");
    }

    public void SendTicketCancel()
    {
        // Only the ACK number identifies the ticket; barcode_no goes out empty and no agent_id is
        // sent.
        if (string.IsNullOrEmpty(Globe.SD_ack_no)) { ShowMessage("No Current Bet To cancel"); return; }
        if (!HasSession()) return;
        Send("{\"msg\":\"cancel_Ticket\",\"ack_no\":" + JsonString(Globe.SD_ack_no)
            + ",\"barcode_no\":\"\",\"session_key\":" + JsonString(Globe.SessionKey) + "}");
    }

    public void TogglePrintCheck()
    {
        // The flag is flipped in Globe first, then redrawn, so the two never disagree.
        Globe.Spin95_Print_Check = !Globe.Spin95_Print_Check;
        ApplyToggle(Print_Check, Globe.Spin95_Print_Check);
    }

    public void ToggleAutoClaim()
    {
        Globe.Spin95_Auto_Claim = !Globe.Spin95_Auto_Claim;
        ApplyToggle(AC_Check, Globe.Spin95_Auto_Claim);
    }

    public void ShowResponseError(string message)
    {
        if (Disc_Msg != null) Disc_Msg.text = message;
        Show(Response_Error, true);
        if (Response_Error != null) Response_Error.transform.SetAsLastSibling();
    }

    public void ShowScanMessage(string message) => ShowMessage(message);

    // === Backend replies ===

    void OnScanDetailsFetched(string json)
    {
        // A payload that cannot be deserialised is dropped after Parse logs it.
        var ticket = Parse(json);
        if (ticket == null) return;

        ReadTicket(ticket);
        // The ticket id is also copied to Globe.Draw_Id.
        Globe.Draw_Id = ticket.TicketId;

        // With the ACK info page open the cashier is reviewing one ticket - only
        // swap the row, the claim buttons still belong to the main screen.
        var info = FindObjectOfType<InfoPageController>();
        bool infoOpen = info != null && info.IsOpen;
        // With the info page open the buttons are hidden, and with it closed they are shown.
        Show(Claim_mc, !infoOpen);
        Show(Cancel_mc, !infoOpen);
        Show(Reprint_mc, !infoOpen);
        if (infoOpen) info.RefreshHistory();

        Show(Scan_Detail, false);
        ShowRecDetails();
    }

    // Claimed: clears the ACK box, refreshes the balance and the info page.
    void OnClaimSuccess(string json)
    {
        // While a Claim All batch is pending, each claim reply only counts down the batch and
        // shows no dialog of its own.
        if (AllClaimReply(json)) return;
        ApplyCoinUpdate(json);
        if (AckNoInput != null) AckNoInput.text = "";

        string claimMsg = "";
        // An unreadable payload or missing claim_msg leaves the text empty, which falls through to
        // the success message.
        try { claimMsg = (string)JObject.Parse(json)["claim_msg"] ?? ""; } catch { }
        ShowMessage(claimMsg == "no_winning" ? "no_winning" : "Successfully Claimed");
        RefreshInfo();
    }

    void OnAlreadyClaimed(string json)
    {
        if (!AllClaimReply(json)) ShowMessage("Already Claimed");
    }

    void OnClaimTimeNotCome(string json)
    {
        if (!AllClaimReply(json)) ShowMessage("Claim Time Not Reached");
    }

    void OnBarcodeMismatch(string json)
    {
        if (!AllClaimReply(json)) ShowMessage("Barcode Mismatch");
    }

    void OnTicketCancelled(string json)
    {
        // During a batch this reply only counts down; the balance is still applied by
        // AllClaimReply.
        if (AllClaimReply(json)) return;
        ApplyCoinUpdate(json);
        if (AckNoInput != null) AckNoInput.text = "";
        ShowMessage("Ticket Was Cancelled");
        Show(Scan_Rec_Details, false);
        RefreshInfo();
    }

    /// <summary>
    /// Shows only the message; this reply never counts toward a Claim All batch.
    /// </summary>
    void OnAlreadyCancelled(string json) => ShowMessage("Already Cancelled");

    void OnAllClaimSuccess(string json)
    {
        try
        {
            // The balance from total_coin is applied before the duplicate check below, so even an
            // echo updates the balance.
            JToken tc = JObject.Parse(json)["total_coin"];
            var manager = FindObjectOfType<Spin95_Manager>();
            if (tc != null && tc.Type != JTokenType.Null && manager != null)
                manager.ApplyServerBalance(Convert.ToString(((JValue)tc).Value, System.Globalization.CultureInfo.InvariantCulture));
        }
        catch (Exception e) { Debug.LogWarning("Spin95Scan: Spin95AllClaim total_coin " + e.Message); }

        // an earlier batch is still settling - this is a duplicate or echo
        if (allClaimPending > 0 && Time.unscaledTime - allClaimStarted < AllClaimTimeout) return;
        // Past the guard, either no batch is pending or it timed out, so the count starts fresh.
        allClaimPending = 0;

        int won = 0, claimed = 0;
        try
        {
            var data = JObject.Parse(json);
            // BarcodeId, Won, Claimed and TicketId are read as parallel arrays: index i describes
            // the same ticket in each.
            var barcodes = data["BarcodeId"] as JArray;
            var wonArr = data["Won"];
            var claimedArr = data["Claimed"];
            var tickets = data["TicketId"] as JArray;
            for (int i = 0; barcodes != null && i < barcodes.Count; i++)
            {
                // With no Won array w stays null and the ticket is not skipped; only a value of
                // zero or less skips it.
                double? w = wonArr != null ? (double?)wonArr[i] : null;
                if (w.HasValue && w <= 0) continue;              // not a winning ticket
                string cl = (string)(claimedArr != null ? claimedArr[i] : null);
                if (cl == "YES")
                {
                    // A YES ticket counts as newly claimed only when the local history
                    // (Globe.Info_TicketId / Info_Cliam) still lists it as NO.
                    int at = tickets != null && i < tickets.Count ? Globe.Info_TicketId.IndexOf((string)tickets[i]) : -1;
                    if (at >= 0 && at < Globe.Info_Cliam.Count && Globe.Info_Cliam[at] == "NO") claimed++;
                    continue;
                }
                // Only an explicit NO is claimed; any other value is skipped without being
                // counted.
                if (cl != "NO") continue;
                Send("{\"msg\":\"barcode_scan\",\"agent_id\":" + AgentId
                    + ",\"barcode_no\":" + JsonString((string)barcodes[i]) + ",\"session_key\":" + JsonString(Globe.SessionKey) + "}");
                // Example: Won [0, 50, 20], Claimed [NO, NO, YES]: index 0 is skipped, index 1 is
                // sent (won = 1), index 2 only adds to claimed, so one reply ends the batch.
                won++;
            }
        }
        catch (Exception e) { Debug.LogWarning("Spin95Scan: Spin95AllClaim parse " + e.Message); }

        // With nothing sent there are no replies to wait for, so the result is reported here at
        // once.
        if (won == 0)
        {
            ShowMessage(claimed > 0 ? "ALL Tickets Claimed Successfully" : "ALL Tickets are Already Claimed");
            RefreshInfo();
            return;
        }
        // If parsing throws partway, won still equals the number of requests already sent, so the
        // count matches the replies to expect.
        allClaimPending = won;
        allClaimStarted = Time.unscaledTime;
    }

    // one reply per ticket queued by Claim All; the last settles pending down to zero
    bool AllClaimReply(string json)
    {
        // Ten seconds after the batch started the remaining count is dropped and later replies are
        // handled one by one again.
        if (Time.unscaledTime - allClaimStarted >= AllClaimTimeout) allClaimPending = 0;   // a lost reply ends the batch
        if (allClaimPending <= 0) return false;
        ApplyCoinUpdate(json);
        // With pending 3, the first two replies return true with no dialog and the third shows the
        // single summary.
        if (--allClaimPending > 0) return true;
        if (AckNoInput != null) AckNoInput.text = "";
        Show(Scan_Rec_Details, false);
        ShowMessage("ALL Tickets Claimed Successfully");
        RefreshInfo();
        return true;
    }

    void OnGameTimeOver(string json) => ShowMessage("game_time_over");

    void OnBetCancelled(string json)
    {
        // Not routed through AllClaimReply, so this reply always shows its own message.
        ApplyCoinUpdate(json);
        ShowMessage("Bet Cancelled");
        RefreshInfo();
    }

    // the claim badge on an open info page tracks whatever the main screen claims
    void RefreshInfo()
    {
        // Does nothing while the info page is missing or closed.
        var info = FindObjectOfType<InfoPageController>();
        if (info != null && info.IsOpen) info.RefreshHistory();
    }

    // every reply carrying claim/cancel money sends the agent's settled balance
    void ApplyCoinUpdate(string json)
    {
        try
        {
            // Replies without coin_update leave the balance untouched; the token's text is handed
            // over as it is.
            JToken balance = JObject.Parse(json)["coin_update"];
            if (balance == null) return;
            var manager = FindObjectOfType<Spin95_Manager>();
            if (manager != null) manager.ApplyServerBalance(balance.ToString());
        }
        catch (Exception e) { Debug.LogWarning("Spin95Scan: coin_update parse " + e.Message); }
    }

    // cancel_Ticket hands back the cancelled ticket's details
    void OnFetchedBetDetails(string json)
    {
        var ticket = Parse(json);
        if (ticket == null) return;

        // Every action button is hidden, so a cancelled ticket cannot be claimed, cancelled or
        // reprinted from this view.
        ReadTicket(ticket);
        Show(Claim_mc, false);
        Show(Cancel_mc, false);
        Show(Reprint_mc, false);
        Show(Scan_Detail, false);
        if (AckNoInput != null) AckNoInput.text = "";
        ShowRecDetails();
    }

    // Reply -> Globe fields.
    void ReadTicket(Spin95TicketDetails t)
    {
        Globe.SD_ack_no = t.TicketId;
        Globe.SD_barcode_no = t.BarCode;
        Globe.SD_bet = t.Bets;
        Globe.SD_total_bet = t.TotalBet;
        Globe.SD_winning_amt = t.WinningAmount;
        // "0.##" keeps at most two decimals: 12 shows as "12", 12.5 as "12.5" and 7.456 as "7.46".
        winText = t.WinningAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

        string claim = t.claim_msg;
        // YES, NO and Ticket_Was_Cancelled get display text; any other claim_msg is shown as
        // received.
        Globe.Claim_Msg = claim == "YES" ? "Claimed"
            : claim == "NO" ? "NOT CLAIMED"
            : claim == "Ticket_Was_Cancelled" ? "Ticket Cancelled"
            : claim;
    }

    // ==== Scan_Rec_Details rows ====

    void ShowRecDetails()
    {
        if (RecAckNo != null) RecAckNo.text = Globe.SD_ack_no;
        if (RecClaimMsg != null) RecClaimMsg.text = Globe.Claim_Msg;
        if (RecWinAmt != null) RecWinAmt.text = winText;
        // The grid is rebuilt from the Globe bet string on every show, so it always matches the
        // last ticket read.
        BuildBetGrid(Globe.SD_bet);
        Show(Scan_Rec_Details, true);
        if (Scan_Rec_Details != null) Scan_Rec_Details.transform.SetAsLastSibling();
    }

    // Grid of bets with an amount above zero: 325 apart across, 120 apart down,
    // 4 per row.
    void BuildBetGrid(string bets)
    {
        if (scont == null) return;
        // Unity's Destroy takes effect after the current frame's update, so old rows are gone by
        // the time the new grid renders.
        for (int i = scont.childCount - 1; i >= 0; i--)
            Destroy(scont.GetChild(i).gameObject);
        if (string.IsNullOrEmpty(bets)) return;

        float x = 0f, y = 0f;
        int col = 0;
        // Bets come as "number~amount" pairs joined by commas; malformed, unparsable or zero
        // entries are skipped and leave no gap.
        string[] entries = bets.Split(',');
        foreach (string entry in entries)
        {
            string[] parts = entry.Split('~');
            if (parts.Length < 2) continue;
            if (!double.TryParse(parts[1].Trim(), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out double amount)) continue;
            if (amount <= 0) continue;
            BetEntry(x, y, parts[0].Trim(), amount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            col++;
            x += 325f;
            // Example "3~10,5~0,7~2.5": "3 : 10" goes at (0, 0), 5 is skipped and "7 : 2.5" goes
            // at (325, 0); the fifth shown bet wraps to (0, 120).
            if (col % 4 == 0) { x = 0f; y += 120f; }
        }
    }

    // One bet row with its text child.
    void BetEntry(float x, float y, string number, string amount)
    {
        var row = NewRect("Bet_Detail", scont, x, y, 300f, 50f);
        // The label sits 2 units below the row's top and is 4 shorter, inside the 300 by 50 row.
        var label = NewRect("Dtime", row, 0f, 2f, 300f, 46f).gameObject.AddComponent<TextMeshProUGUI>();
        if (betFont != null) label.font = betFont;
        label.text = number + " : " + amount;
        label.fontSize = 36f;
        label.color = Color.white;
        label.alignment = TextAlignmentOptions.TopLeft;
        // Turned off so the labels never take clicks meant for the buttons around them.
        label.raycastTarget = false;
    }

    // ==== Reprint ====

    // The backend echoes the reprinted ticket on this event (reprint) - the printer
    // needs the bets, the window times and the game, which the button doesn't have.
    void OnReprintDetails(string json)
    {
        var ticket = Parse(json);
        if (ticket == null) return;

        // Sets Globe.Barcode here, not SD_barcode_no as ReadTicket does, and leaves the claim text
        // and win amount as they were.
        Globe.SD_ack_no = ticket.TicketId;
        Globe.SD_bet = ticket.Bets;
        Globe.SD_total_bet = ticket.TotalBet;
        Globe.Barcode = ticket.BarCode;
        Globe.Spin95_TicketTime_Print = ticket.TicketTime ?? "";
        Globe.Spin95_DrawTime_print = ticket.DrawTime ?? "";

        // Slot n holds the amount for bet number n, 0 to 9; other numbers are left out of the
        // array but still added to Spin95BetPrint.
        double[] bets = new double[10];
        Globe.Spin95BetPrint.Clear();
        foreach (string entry in (Globe.SD_bet ?? "").Split(','))
        {
            string[] parts = entry.Split('~');
            if (parts.Length < 2) continue;
            if (int.TryParse(parts[0].Trim(), out int n) && n >= 0 && n < bets.Length
                && double.TryParse(parts[1].Trim(), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out double amount))
                bets[n] = amount;
            Globe.Spin95BetPrint.Add(entry);
        }

        // ticket_time "2026-07-05 09:09:07" -> date + clock, the printer's fields
        string[] when = Globe.Spin95_TicketTime_Print.Split(' ');
        string[] hms = when.Length > 1 ? when[1].Split(':') : new string[0];
        Printer.Spin95Print("REPRINT", bets, Globe.SD_total_bet, Globe.SD_ack_no,
            when[0], TimePart(hms, 0), TimePart(hms, 1), TimePart(hms, 2),
            Globe.Spin95_DrawTime_print, ticket.GameId);
    }

    void OnTicketIdWrong(string json)
    {
        // The entry panel is closed before the message, as in SendScanBarcode's mismatch path.
        Show(Scan_Detail, false);
        ShowMessage("TicketIdWrong");
    }

    // === Helpers ===

    void SendTicketRequest(string msg, string ackNo)
    {
        if (!HasSession()) return;
        Send(JsonConvert.SerializeObject(new Spin95TicketRequest
        {
            msg = msg,
            agent_id = (int)Globe.Agent_ID,
            session_key = Globe.SessionKey,
            ack_no = ackNo
        }));
    }

    // Every scan request needs a session key.
    bool HasSession()
    {
        // A missing key only logs a warning, so the user gets no dialog for it.
        if (!string.IsNullOrEmpty(Globe.SessionKey)) return true;
        Debug.LogWarning("Spin95Scan: no session key, request not sent");
        return false;
    }

    // a quoted, escaped JSON string value; null is sent as an empty string
    static string JsonString(string s) => JsonConvert.ToString(s ?? "");

    /// <summary>
    /// Gives 0 when the index is past the array or the text does not parse as a number.
    /// </summary>
    static double TimePart(string[] t, int i) =>
        i < t.Length && double.TryParse(t[i], System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0;

    static Spin95TicketDetails Parse(string json)
    {
        // Failures return null, and every caller checks for null before reading the ticket.
        try { return JsonConvert.DeserializeObject<Spin95TicketDetails>(json); }
        catch (Exception e) { Debug.LogWarning("Spin95Scan: bad JSON " + e.Message); return null; }
    }

    // A bare rect with a top-left pivot and a negated y.
    static RectTransform NewRect(string n, Transform parent, float x, float y, float w, float h)
    {
        var rt = (RectTransform)new GameObject(n, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        // With pivot and anchors at the top-left, a layout y of 120 becomes anchoredPosition -120,
        // so rows go downward.
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    void ShowMessage(string msg)
    {
        // Reuses a single message dialog, so a new message replaces whatever text was shown
        // before.
        if (Scan_Msg_Text != null) Scan_Msg_Text.text = msg;
        Show(Scan_Msg, true);
        if (Scan_Msg != null) Scan_Msg.transform.SetAsLastSibling();
    }

    // On/off look for the two checks: the checkmark child when the checkbox art
    // carries one, otherwise a dim tint.
    void ApplyToggle(Image img, bool on)
    {
        if (img == null) return;
        // A child named Tick is switched on or off; without one, off is shown by lowering the
        // image's alpha to 0.55.
        Transform tick = img.transform.Find("Tick");
        if (tick != null)
        {
            tick.gameObject.SetActive(on);
            img.color = Color.white;
        }
        else
        {
            img.color = on ? Color.white : new Color(1f, 1f, 1f, 0.55f);
        }
    }

    /// <summary>
    /// Null objects are skipped, so unassigned inspector slots never throw.
    /// </summary>
    static void Show(GameObject go, bool on) { if (go != null) go.SetActive(on); }

    static void Send(string json)
    {
        // Every outgoing body is logged in full before being handed to SendServerMsg.
        Debug.Log("Spin95Scan -> " + json);
        SendServerMsg.SendMsg(json);
    }
}
