/*
 * Sends the scan, claim, cancel, reprint and report requests as JSON strings built by hand through
 * SendServerMsg, and handles the replies that EventDispatcher delivers as strings under TR_ event
 * names. The ticket state shared by requests and replies sits on Globe (SD_ack_no, SD_barcode_no,
 * SD_bet, Claim_Msg) and in the private winText. A reply handler fills these, then ShowTicket or
 * ShowRecDetails renders them. SendClaim, SendTicketCancel and SendReprint do nothing useful until
 * a reply or ClaimByAckNo has set Globe.SD_ack_no. Coin balances in replies go to Globe.userCoins
 * and to the scene's TripleChance_BetManager, and every panel raised is moved last among its
 * siblings so it draws on top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Triple Chance's claim / scan / reprint / cancel / report / coin engine.
///
/// Attach to one scene object (e.g. the Canvas root) and assign the panel
/// references. Wire the buttons' OnClick to the public methods below; the
/// close/open buttons are plain panel toggles with no server traffic.
/// </summary>
public class TripleChanceScanController : MonoBehaviour
{
    // Keyboard-wedge barcode reader support.
    private readonly BarcodeAutoScanner autoScan = new BarcodeAutoScanner();
    /// <summary>
    /// Raw winning-amount text from the last ticket reply; ShowRecDetails shows it verbatim, and
    /// only ShowTicket parses it into Globe.SD_winning_amt.
    /// </summary>
    private string winText = "";

    /// <summary>
    /// Read by ClaimByAckNo only when the barcode box is empty, and cleared after its ACK No is
    /// sent.
    /// </summary>
    [Header("Inline ACK No box (main screen, next to CLAIM)")]
    [SerializeField] private TMP_InputField AckNoInput;

    [Header("Scan_Detail - barcode entry")]
    [SerializeField] private GameObject Scan_Detail;
    [SerializeField] private TMP_InputField BarCodeInput;

    /// <summary>
    /// OpenScanPanel clears this label; nothing else in this class writes to it.
    /// </summary>
    [SerializeField] private TextMeshProUGUI AckNoText;

    [Header("Scan_Rec_Details - scanned ticket")]
    [SerializeField] private GameObject Scan_Rec_Details;
    [SerializeField] private TextMeshProUGUI RecAckNo;
    [SerializeField] private TextMeshProUGUI RecBetText;
    [SerializeField] private TextMeshProUGUI RecWinAmt;
    [SerializeField] private TextMeshProUGUI RecClaimMsg;
    /// <summary>
    /// These three action buttons are shown by ShowTicket unless the info page is open, and hidden
    /// by OnFetchedBetDetails.
    /// </summary>
    [SerializeField] private GameObject Claim_mc;
    [SerializeField] private GameObject Cancel_mc;
    [SerializeField] private GameObject Reprint_mc;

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

    /// <summary>
    /// The two images mirror Globe.Triple_Print_Check and Globe.Triple_Auto_Claim through
    /// ApplyToggle.
    /// </summary>
    [Header("Toggles (AS3 gotoAndStop 1=off / 2=on)")]
    [SerializeField] private Image Print_Check;
    [SerializeField] private Image AC_Check;

    /// <summary>
    /// Each Subscribe here needs an Unsubscribe in OnDisable with the same delegate, or a disabled
    /// controller would keep receiving replies; the four claim outcomes share OnClaimReply.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher d = EventDispatcher.Instance;
        d.Subscribe<string>("TR_SCAN_DETAILS_FETCH", OnScanDetailsFetched);
        d.Subscribe<string>("TR_FETCHED_BET_DETAILS", OnFetchedBetDetails);
        d.Subscribe<string>("TR_REPRINT_DETAILS", OnReprintDetails);
        d.Subscribe<string>("TR_BET_REJECTED", OnBetRejected);
        d.Subscribe<string>("TR_CLAIM_SUCCESS", OnClaimReply);
        d.Subscribe<string>("TR_ALREADY_CLAIMED", OnClaimReply);
        d.Subscribe<string>("TR_CLAIM_TIME_NOT_COME", OnClaimReply);
        d.Subscribe<string>("TR_TICKET_CANCELLED", OnClaimReply);
        d.Subscribe<string>("TR_BARCODE_MISMATCH", OnBarcodeMismatch);
        d.Subscribe<string>("TR_TICKET_ID_WRONG", OnTicketIdWrong);
        d.Subscribe<string>("TR_ALL_CLAIM_SUCCESS", OnAllClaimSuccess);
        d.Subscribe<string>("TR_ALL_CLAIM_ALREADY", OnAllClaimAlready);
        d.Subscribe<string>("TR_AUTO_CLAIM_COINS", OnAutoClaimCoins);
        d.Subscribe<string>("TR_ALREADY_CANCELLED", OnAlreadyCancelled);
        d.Subscribe<string>("TR_BET_CANCELLED", OnBetCancelled);
        d.Subscribe<string>("TR_GAME_TIME_OVER", OnGameTimeOver);
        d.Subscribe<string>("TR_REPORT", OnReport);
        // Initial toggle visuals.
        ApplyToggle(Print_Check, Globe.Triple_Print_Check);
        ApplyToggle(AC_Check, Globe.Triple_Auto_Claim);
    }

    private void OnDisable()
    {
        EventDispatcher d = EventDispatcher.Instance;
        d.Unsubscribe<string>("TR_SCAN_DETAILS_FETCH", OnScanDetailsFetched);
        d.Unsubscribe<string>("TR_FETCHED_BET_DETAILS", OnFetchedBetDetails);
        d.Unsubscribe<string>("TR_REPRINT_DETAILS", OnReprintDetails);
        d.Unsubscribe<string>("TR_BET_REJECTED", OnBetRejected);
        d.Unsubscribe<string>("TR_CLAIM_SUCCESS", OnClaimReply);
        d.Unsubscribe<string>("TR_ALREADY_CLAIMED", OnClaimReply);
        d.Unsubscribe<string>("TR_CLAIM_TIME_NOT_COME", OnClaimReply);
        d.Unsubscribe<string>("TR_TICKET_CANCELLED", OnClaimReply);
        d.Unsubscribe<string>("TR_BARCODE_MISMATCH", OnBarcodeMismatch);
        d.Unsubscribe<string>("TR_TICKET_ID_WRONG", OnTicketIdWrong);
        d.Unsubscribe<string>("TR_ALL_CLAIM_SUCCESS", OnAllClaimSuccess);
        d.Unsubscribe<string>("TR_ALL_CLAIM_ALREADY", OnAllClaimAlready);
        d.Unsubscribe<string>("TR_AUTO_CLAIM_COINS", OnAutoClaimCoins);
        d.Unsubscribe<string>("TR_ALREADY_CANCELLED", OnAlreadyCancelled);
        d.Unsubscribe<string>("TR_BET_CANCELLED", OnBetCancelled);
        d.Unsubscribe<string>("TR_GAME_TIME_OVER", OnGameTimeOver);
        d.Unsubscribe<string>("TR_REPORT", OnReport);
    }

    /// <summary>
    /// Runs every frame: F8 opens the panel, and the wedge scanner gets SendScanBarcode as its
    /// callback, so the barcodes it hands over skip SendScan's empty check but still pass the
    /// prefix and session checks.
    /// </summary>
    private void Update()
    {
        // F8 opens the scan panel.
        if (Input.GetKeyDown(KeyCode.F8))
        {
            OpenScanPanel();
        }

        // Keyboard-wedge scanner support -- no on-screen button needed.
        autoScan.Tick(SendScanBarcode);
    }

    // ---------------------------------------------------------------- UI nav

    /// <summary>
    /// Manual entry point for the scan panel: clears the form, shows it on
    /// top and focuses the barcode box.
    /// </summary>
    public void OpenScanPanel()
    {
        // Resets both fields so a fresh entry never starts from a previous ticket's text.
        if (BarCodeInput != null)
        {
            BarCodeInput.text = "";
        }

        if (AckNoText != null)
        {
            AckNoText.text = "";
        }

        Show(Scan_Detail, true);
        if (Scan_Detail != null)
        {
            // Moving the panel last among its siblings draws it above the other popups under the
            // same parent.
            Scan_Detail.transform.SetAsLastSibling();
        }

        FocusBarCode();
    }

    /// <summary>
    /// A BarcodeInputFocus component on the input takes over focusing when present; otherwise the
    /// field is activated directly.
    /// </summary>
    private void FocusBarCode()
    {
        if (BarCodeInput == null)
        {
            return;
        }

        BarcodeInputFocus focus = BarCodeInput.GetComponent<BarcodeInputFocus>();
        if (focus != null)
        {
            focus.Focus();
        }
        else
        {
            BarCodeInput.ActivateInputField();
        }
    }

    public void CloseScanPanel() { Show(Scan_Detail, false); }
    public void CloseScanRec() { Show(Scan_Rec_Details, false); }
    public void CloseScanMsg() { Show(Scan_Msg, false); }
    public void CloseReportSend() { Show(Report_Send, false); }
    public void CloseReportDet() { Show(Report_Det, false); }
    public void CloseResponseError() { Show(Response_Error, false); }
    public void OpenReportSend() { Show(Report_Send, true); }

    /// <summary>
    /// Shows one scan view at a time, so opening a message or ticket clears
    /// the input popup beneath.
    /// </summary>
    public void HideScanPopups()
    {
        Show(Scan_Detail, false);
        Show(Scan_Rec_Details, false);
        Show(Scan_Msg, false);
    }

    public void SendScan()
    {
        // Trims whitespace and strips zero-width spaces, so pasted or wedge input that differs
        // only by invisible characters still matches.
        string barcode = BarCodeInput != null
            ? BarCodeInput.text.Trim().Replace("\u200B", "")
            : "";

        // Empty -> "Pls Give Claim Details".
        if (string.IsNullOrEmpty(barcode))
        {
            ShowMessage("Pls Give Claim Details");
            return;
        }

        SendScanBarcode(barcode);
    }

    /// <summary>
    /// Shared by the manual SendScan path and the wedge scanner; the reply arrives as
    /// TR_SCAN_DETAILS_FETCH or one of the error events.
    /// </summary>
    private void SendScanBarcode(string barcode)
    {
        // Only this game's own barcodes (prefix "tr") are accepted.
        if (!barcode.StartsWith("tr"))
        {
            Show(Scan_Detail, false);
            ShowMessage("Barcode Mismatch");
            return;
        }

        // Without a session key nothing is sent and the operator sees no message, only a console
        // warning.
        if (string.IsNullOrEmpty(Globe.SessionKey))
        {
            Debug.LogWarning("TripleScan: no session key, scan not sent");
            return;
        }

        // Stored before sending so other code can read the last barcode submitted.
        Globe.Scan_BarCode = barcode;

        // With agent 7 and barcode "tr12" this yields
        // {"msg":"scan_details","agent_id":7,"barcode_no":"tr12","session_key":"..."}; the agent
        // id stays unquoted as a number.
        string send = "{\"msg\":\"scan_details\""
                      + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture)
                      + ",\"barcode_no\":" + JsonStr(barcode)
                      + ",\"session_key\":" + JsonStr(Globe.SessionKey) + "}";
        Send(send);

        if (BarCodeInput != null)
        {
            BarCodeInput.text = "";
        }
    }

    /// <summary>
    /// Claims directly with "barcode_scan" instead of fetching details first, and does no "tr"
    /// prefix check on the barcode.
    /// </summary>
    public void ClaimByAckNo()
    {
        if (string.IsNullOrEmpty(Globe.SessionKey))
        {
            Debug.LogWarning("TripleScan: no session key, claim not sent");
            return;
        }

        // Uses the same cleanup as SendScan, so both paths see the same barcode.
        string barcode = BarCodeInput != null
            ? BarCodeInput.text.Trim().Replace("\u200B", "")
            : "";
        string ackNo = AckNoInput != null ? AckNoInput.text.Trim() : "";

        // The barcode box wins over the ACK No box.
        if (!string.IsNullOrEmpty(barcode))
        {
            Globe.Scan_BarCode = barcode;
            string send = "{\"msg\":\"barcode_scan\""
                          + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture)
                          + ",\"barcode_no\":" + JsonStr(barcode)
                          + ",\"session_key\":" + JsonStr(Globe.SessionKey) + "}";
            Send(send);

            if (BarCodeInput != null)
            {
                BarCodeInput.text = "";
            }
            return;
        }

        if (string.IsNullOrEmpty(ackNo))
        {
            ShowMessage("Pls Give Claim Details");
            return;
        }

        // Saved before the reply so SendClaim, SendTicketCancel and SendReprint can already act on
        // this ACK No.
        Globe.SD_ack_no = ackNo;
        // Marks a damaged barcode: the ticket is identified by ack_no, and barcode_no carries the
        // fixed word "barcode_damage".
        string barcodeDamage = "{\"msg\":\"barcode_scan\""
                               + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture)
                               + ",\"ack_no\":" + JsonStr(ackNo)
                               + ",\"barcode_no\":\"barcode_damage\""
                               + ",\"session_key\":" + JsonStr(Globe.SessionKey) + "}";
        Send(barcodeDamage);

        // Only the box that was actually sent is cleared.
        if (AckNoInput != null)
        {
            AckNoInput.text = "";
        }
    }

    /// <summary>Re-scan the loaded ticket to claim it.</summary>
    public void SendClaim()
    {
        // The check is on the ACK No, but the request carries Globe.SD_barcode_no from the last
        // reply that set it.
        if (string.IsNullOrEmpty(Globe.SD_ack_no))
        {
            return;
        }

        string send = "{\"msg\":\"barcode_scan\""
                      + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture)
                      + ",\"barcode_no\":" + JsonStr(Globe.SD_barcode_no)
                      + ",\"session_key\":" + JsonStr(Globe.SessionKey) + "}";
        Send(send);
    }

    /// <summary>Cancel the loaded ticket with the ACK No. only.</summary>
    public void SendTicketCancel()
    {
        if (string.IsNullOrEmpty(Globe.SD_ack_no))
        {
            ShowMessage("No Current Bet To cancel");
            return;
        }

        // Only the ACK No identifies the ticket: barcode_no is sent empty and no agent_id is
        // included; the outcome arrives as TR_BET_CANCELLED or TR_ALREADY_CANCELLED.
        string send = "{\"msg\":\"cancel_Ticket\""
                      + ",\"ack_no\":" + JsonStr(Globe.SD_ack_no)
                      + ",\"barcode_no\":\"\""
                      + ",\"session_key\":" + JsonStr(Globe.SessionKey) + "}";
        Send(send);
    }

    /// <summary>
    /// Does nothing until a ticket has been loaded; OnReprintDetails handles the reply.
    /// </summary>
    public void SendReprint()
    {
        if (string.IsNullOrEmpty(Globe.SD_ack_no))
        {
            return;
        }

        // Ask the server for the ticket, then print it in OnReprintDetails.
        string send = "{\"session_key\":" + JsonStr(Globe.SessionKey)
                      + ",\"ack_no\":" + JsonStr(Globe.SD_ack_no)
                      + ",\"msg\":\"rePrint\""
                      + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture) + "}";
        Send(send);
    }

    public void SendReport()
    {
        // The dates are taken as the labels show them, with no format check, and stored on Globe
        // even when the check below fails.
        Globe.Start_date = SDate_txt != null ? SDate_txt.text : "";
        Globe.End_date = EDate_txt != null ? EDate_txt.text : "";

        if (string.IsNullOrEmpty(Globe.Start_date) || string.IsNullOrEmpty(Globe.End_date))
        {
            ShowMessage("Select the dates");
            return;
        }

        // game_name "tr" limits the summary to this game; the reply is rendered by OnReport.
        string send = "{\"msg\":\"report_summary\""
                      + ",\"session_key\":" + JsonStr(Globe.SessionKey)
                      + ",\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture)
                      + ",\"game_name\":\"tr\""
                      + ",\"start_date\":" + JsonStr(Globe.Start_date)
                      + ",\"end_date\":" + JsonStr(Globe.End_date) + "}";
        Send(send);
    }

    /// <summary>Print check toggle: the flag flips immediately.</summary>
    public void TogglePrintCheck()
    {
        // The flag changes first and the art follows, so the visual always matches Globe.
        Globe.Triple_Print_Check = !Globe.Triple_Print_Check;
        ApplyToggle(Print_Check, Globe.Triple_Print_Check);
    }

    /// <summary>Auto claim toggle.</summary>
    public void ToggleAutoClaim()
    {
        Globe.Triple_Auto_Claim = !Globe.Triple_Auto_Claim;
        ApplyToggle(AC_Check, Globe.Triple_Auto_Claim);
    }

    /// <summary>
    /// Public so other scripts can raise the error popup; OnBetRejected also routes through it.
    /// </summary>
    public void ShowResponseError(string message)
    {
        if (Disc_Msg != null)
        {
            Disc_Msg.text = message;
        }

        Show(Response_Error, true);
        if (Response_Error != null)
        {
            Response_Error.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Public entry to the generic message popup for other scripts.
    /// </summary>
    public void ShowScanMessage(string message) { ShowMessage(message); }

    // --------------------------------------------------------- reply handlers

    /// <summary>Scan details reply -> show the ticket with its buttons.</summary>
    private void OnScanDetailsFetched(string json)
    {
        JObject o = Parse(json);
        if (o == null)
        {
            return;
        }

        // Draw_Id becomes null when the key is absent and text otherwise, so readers must handle
        // both.
        Globe.Draw_Id = o["ack_no"] != null ? Str(o["ack_no"]) : null;
        Globe.SD_ack_no = Str(o["TicketId"]);
        Globe.SD_barcode_no = Str(o["BarCode"]);
        Globe.SD_bet = "Single Bet :" + Str(o["SingleBet"])
                       + "\n DoubleBet:" + Str(o["DoubleBet"])
                       + "\nTripleBet: " + Str(o["TripleBet"]);
        winText = Str(o["WinningAmount"]);
        // Server constants are turned into readable text here, unlike OnClaimReply, which shows
        // claim_msg unchanged.
        Globe.Claim_Msg = ClaimText(Str(o["claim_msg"]));
        ShowTicket(true);
    }

    /// <summary>Fetched bet details -> show the ticket without any action buttons.</summary>
    private void OnFetchedBetDetails(string json)
    {
        JObject o = Parse(json);
        if (o == null)
        {
            return;
        }

        Globe.SD_ack_no = Str(o["TicketId"]);
        Globe.Barcode = Str(o["BarCode"]);
        Globe.SD_bet = " Single Bet :" + Str(o["SingleBet"])
                       + "\n DoubleBet:" + Str(o["DoubleBet"])
                       + "\n TripleBet :" + Str(o["TripleBet"]);
        winText = Str(o["WinningAmount"]);
        Globe.Claim_Msg = ClaimText(Str(o["claim_msg"]));
        // All three buttons stay hidden here whether or not the info page is open, leaving the
        // ticket view-only.
        Show(Cancel_mc, false);
        Show(Claim_mc, false);
        Show(Reprint_mc, false);
        Show(Scan_Detail, false);
        ShowRecDetails();
    }

    /// <summary>
    /// Claim success / already claimed / claim time not come / ticket
    /// cancelled: updates the coins and re-renders the ticket.
    /// </summary>
    private void OnClaimReply(string json)
    {
        JObject o = Parse(json);
        if (o == null)
        {
            return;
        }

        Globe.SD_ack_no = Str(o["ack_no"]);
        Globe.SD_barcode_no = Str(o["barcode_no"]);
        winText = Str(o["winning_money"]);
        Globe.SD_bet = "Single Bet :" + Str(o["single_bet"])
                       + "\n DoubleBet:" + Str(o["double_bet"])
                       + "\nTripleBet: " + Str(o["triple_bet"]);
        Globe.Claim_Msg = Str(o["claim_msg"]);
        ApplyCoinUpdate(json);
        ShowTicket(false);
    }

    /// <summary>
    /// After a scan: hide the input page and show the ticket. With the info
    /// page open, its history is refreshed and the action buttons are hidden.
    /// </summary>
    private void ShowTicket(bool fromScan)
    {
        double.TryParse(winText, NumberStyles.Float, CultureInfo.InvariantCulture, out double winAmt);
        Globe.SD_winning_amt = winAmt;

        // MyInfo popup open: reprint history refresh instead of ticket flow.
        InfoPageController infoPage = FindObjectOfType<InfoPageController>();
        bool toHistory = infoPage != null && infoPage.IsOpen;
        Show(Claim_mc, !toHistory);
        Show(Cancel_mc, !toHistory);
        Show(Reprint_mc, !toHistory);
        if (toHistory)
        {
            infoPage.RefreshHistory();
        }

        Show(Scan_Detail, false);
        ShowRecDetails();
    }

    /// <summary>claim_msg constant -> display text, shared by the scan reply paths.</summary>
    private static string ClaimText(string claim)
    {
        switch (claim)
        {
            case "YES":
                return "Claimed";
            case "NO":
                return "NOT CLAIMED";
            case "Ticket_Was_Cancelled":
                return "Ticket Cancelled";
            default:
                return claim;
        }
    }

    /// <summary>
    /// Copies the Globe ticket fields and winText into the labels, then raises the ticket panel
    /// above the others.
    /// </summary>
    private void ShowRecDetails()
    {
        if (RecAckNo != null)
        {
            RecAckNo.text = Globe.SD_ack_no;
        }

        if (RecClaimMsg != null)
        {
            RecClaimMsg.text = Globe.Claim_Msg;
        }

        if (RecWinAmt != null)
        {
            RecWinAmt.text = winText;
        }

        if (RecBetText != null)
        {
            // The bet text may have been disabled elsewhere; force it on.
            RecBetText.gameObject.SetActive(true);
            RecBetText.enabled = true;
            RecBetText.text = Globe.SD_bet;
        }

        Show(Scan_Rec_Details, true);
        // A fresh ticket scrolls to the top instead of keeping the previous
        // view's scroll position.
        ScrollRect betScroll = RecBetText != null
            ? RecBetText.GetComponentInParent<ScrollRect>(true)
            : null;
        if (betScroll != null)
        {
            // Forcing a layout pass first sizes the content for the new text; otherwise position 1
            // (top) would be applied to the old size.
            Canvas.ForceUpdateCanvases();
            betScroll.verticalNormalizedPosition = 1f;
        }

        if (Scan_Rec_Details != null)
        {
            Scan_Rec_Details.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Falls back to "barcode_mismatch" when the reply cannot be parsed or has no claim_msg.
    /// </summary>
    private void OnBarcodeMismatch(string json)
    {
        // Hide the detail popup, show the message.
        JObject o = Parse(json);
        Show(Scan_Detail, false);
        ShowMessage(o != null && !string.IsNullOrEmpty(Str(o["claim_msg"]))
            ? Str(o["claim_msg"])
            : "barcode_mismatch");
    }

    /// <summary>
    /// The reply body is ignored; only the fixed text is shown.
    /// </summary>
    private void OnTicketIdWrong(string json)
    {
        Show(Scan_Detail, false);
        ShowMessage("TicketIdWrong");
    }

    /// <summary>Claim all succeeded: the server returns coins.</summary>
    private void OnAllClaimSuccess(string json)
    {
        // Coins are credited before the message, and only when ApplyCoinUpdate finds a positive
        // Balance.
        ApplyCoinUpdate(json);
        ShowMessage("ALL Tickets Claimed Successfully");
    }

    /// <summary>Nothing left to claim, but still credits coins.</summary>
    private void OnAllClaimAlready(string json)
    {
        ApplyCoinUpdate(json);
        ShowMessage("ALL Tickets are Already Claimed");
    }

    /// <summary>Auto claim: coins silently.</summary>
    private void OnAutoClaimCoins(string json)
    {
        ApplyCoinUpdate(json);
    }

    private void OnAlreadyCancelled(string json)
    {
        ShowMessage("already_cancelled");
    }

    /// <summary>Ticket cancelled: coins, message and history refresh.</summary>
    private void OnBetCancelled(string json)
    {
        // The history refresh only happens while the info page is open.
        ApplyCoinUpdate(json);
        ShowMessage("bet_cancelled");
        InfoPageController infoPage = FindObjectOfType<InfoPageController>();
        if (infoPage != null && infoPage.IsOpen)
        {
            infoPage.RefreshHistory();
        }
    }

    private void OnGameTimeOver(string json)
    {
        ShowMessage("game_time_over");
    }

    private void OnBetRejected(string json)
    {
        // Always the literal text, whatever the reply carries.
        ShowResponseError("BET REJECTED");
    }

    /// <summary>Reprint reply: load the ticket, then print it.</summary>
    private void OnReprintDetails(string json)
    {
        JObject o = Parse(json);
        if (o == null)
        {
            return;
        }

        Globe.SD_ack_no = Str(o["TicketId"]);
        Globe.Barcode = Str(o["BarCode"]);
        // A missing or non-numeric TotalBet prints as 0.
        double.TryParse(Str(o["TotalBet"]), NumberStyles.Float, CultureInfo.InvariantCulture, out double total);
        Globe.SD_total_bet = total;
        Globe.Triple_TicketTime_Print = Str(o["TicketTime"]);
        Globe.Triple_DrawTime_print = Str(o["DrawTime"]);

        List<Printer.TripleBet> singles = SplitBets(Str(o["SingleBet"]));
        List<Printer.TripleBet> doubles = SplitBets(Str(o["DoubleBet"]));
        List<Printer.TripleBet> triples = SplitBets(Str(o["TripleBet"]));

        // Expects a date, one space, then hours:minutes:seconds; "<date> 14:05:30" gives 14, 5 and
        // 30.
        string[] dt = Globe.Triple_TicketTime_Print.Split(' ');
        // Without a space dt holds one element, so dt[0] is still valid and all three time parts
        // become 0.
        string[] tm = dt.Length > 1 ? dt[1].Split(':') : new string[0];
        Printer.TriplePrint("REPRINT", singles, doubles, triples,
            Globe.SD_total_bet, Globe.SD_ack_no,
            dt[0], TimePart(tm, 0), TimePart(tm, 1), TimePart(tm, 2),
            Globe.Triple_DrawTime_print);
    }

    /// <summary>
    /// Parses a "number~odd,number~odd" bet string into the printer's bet
    /// list; malformed or incomplete entries are skipped.
    /// </summary>
    private static List<Printer.TripleBet> SplitBets(string s)
    {
        List<Printer.TripleBet> list = new List<Printer.TripleBet>();
        if (string.IsNullOrEmpty(s))
        {
            return list;
        }

        foreach (string part in s.Split(','))
        {
            string[] kv = part.Split('~');
            // Fields after a second '~' in an entry are ignored.
            if (kv.Length > 1 && int.TryParse(kv[0].Trim(), out int number)
                && double.TryParse(kv[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double odd))
            {
                list.Add(new Printer.TripleBet(number, odd));
            }
        }

        return list;
    }

    /// <summary>
    /// Returns 0 when the index is past the end or the part is not a number, so short or odd times
    /// still print.
    /// </summary>
    private static double TimePart(string[] t, int i)
    {
        double v;
        return i < t.Length
               && double.TryParse(t[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v)
            ? v
            : 0;
    }

    /// <summary>
    /// Unlike the other handlers this uses JsonUtility, so it depends on ReportDetail's field names
    /// matching the reply keys.
    /// </summary>
    private void OnReport(string json)
    {
        ReportDetail d = JsonUtility.FromJson<ReportDetail>(json);
        if (d == null)
        {
            return;
        }

        if (Rep_txt != null)
        {
            Rep_txt.text = "Total Play : " + d.total_play.ToString()
                           + "\nTotal Won  : " + d.total_won.ToString()
                           + "\nTickets    : " + d.ticket_count.ToString();
        }

        // The request panel is swapped for the result panel.
        Show(Report_Send, false);
        Show(Report_Det, true);
    }

    // ------------------------------------------------------------- helpers

    private static void ApplyCoinUpdate(string json)
    {
        CoinUpdate c = JsonUtility.FromJson<CoinUpdate>(json);
        if (c == null || c.Balance <= 0)
        {
            return;
        }

        // Globe gets the value rounded to two places (10.456 becomes 10.46), while the bet manager
        // receives the unrounded value.
        Globe.userCoins = Math.Round(c.Balance, 2);
        TripleChance_BetManager bm = FindObjectOfType<TripleChance_BetManager>();
        if (bm != null)
        {
            bm.SetBalance(c.Balance);
        }
    }

    /// <summary>
    /// Other popups stay open; the message is only moved to the top.
    /// </summary>
    private void ShowMessage(string msg)
    {
        if (Scan_Msg_Text != null)
        {
            Scan_Msg_Text.text = msg;
        }

        Show(Scan_Msg, true);
        if (Scan_Msg != null)
        {
            Scan_Msg.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Toggle art: a "Tick" child turns on or off, falling back to a
    /// white/ghost tint when there is none.
    /// </summary>
    private static void ApplyToggle(Image img, bool on)
    {
        if (img == null)
        {
            return;
        }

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
    /// Null-safe, so panels not assigned in the Inspector are skipped without errors.
    /// </summary>
    private static void Show(GameObject go, bool on)
    {
        if (go != null)
        {
            go.SetActive(on);
        }
    }

    /// <summary>
    /// Empty input and any parse failure, including a top-level JSON array, return null, and each
    /// caller then stops.
    /// </summary>
    private static JObject Parse(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        try
        {
            return JObject.Parse(json);
        }
        catch (Exception e)
        {
            Debug.LogWarning("TripleScan: bad JSON " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Renders a JSON token as text: null as empty, values in invariant culture.
    /// </summary>
    private static string Str(JToken t)
    {
        if (t == null || t.Type == JTokenType.Null)
        {
            return "";
        }

        JValue v = t as JValue;
        if (v == null)
        {
            return t.ToString();
        }

        return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
    }

    /// <summary>Quotes and escapes a value as a JSON string literal.</summary>
    private static string JsonStr(string s)
    {
        return JsonConvert.ToString(s ?? "");
    }

    /// <summary>
    /// Every outgoing request is logged in full to the Unity console before it is sent.
    /// </summary>
    private static void Send(string json)
    {
        Debug.Log("TripleScan -> " + json);
        SendServerMsg.SendMsg(json);
    }
}
