/*
 * Runs an info page with five tabs: results, game history, rules, report and unclaimed tickets.
 * Opening the page or picking a tab sets the date range in Globe, shows the matching panel and
 * calls Refresh, which builds a JSON request by string concatenation and sends it through
 * SendServerMsg while a loader animates. Replies come back as raw JSON strings through
 * EventDispatcher events subscribed in OnEnable, with names that depend on gameId. The handlers
 * copy the arrays into Globe lists and lay out rows in a scroll viewport that is built on first
 * use. Clicking a row stores its ticket id in Globe.Draw_Id, which the claim, cancel, reprint and
 * details buttons then send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
/// <summary>
/// Component that owns one info page. Awake builds the calendars, wires the prefab buttons and
/// builds the report header. The scrolling table is built lazily the first time rows are added. All
/// layout numbers are design pixels on a page 1920 wide.
/// </summary>
public class InfoPageController : MonoBehaviour
{
    /// <summary>
    /// The order matters: ApplyTabSprites compares (int)current with the index in its button array
    /// and in tabOn/tabOff. The order must stay Result, GameHistory, Rules, Report, Unclaimed in
    /// all three. SelectTab also stores tab.ToString() in Globe.Last_Clicked_Info, so renaming a
    /// member changes that stored value.
    /// </summary>
    public enum InfoTab { Result, GameHistory, Rules, Report, Unclaimed }

    //Which game owns this page (AS3 used the same class for several)
    [Header("Which game owns this page (AS3 used the same class for several)")]
    [Tooltip("Report game_name: lc = Lucky Card, tr = Triple Chance.")]
    [SerializeField] private string gameId = "lc";
    /// <summary>
    /// Sent as the "msg" value of the result request. If it is empty, Available blocks the request
    /// and shows "Not Available".
    /// </summary>
    [SerializeField] private string resultMsg = "GiveLuckyResult";
    /// <summary>
    /// Request name shared by the GameHistory and Unclaimed tabs. If it is empty, neither tab sends
    /// anything.
    /// </summary>
    [SerializeField] private string historyMsg = "GiveLuckyGameDetails";
    /// <summary>
    /// If this is empty, SelectTab hides AllClaim_mc and SendAllClaim refuses to send.
    /// </summary>
    [SerializeField] private string allClaimMsg = "LuckyCardAutoCliam";
    /// <summary>
    /// When set, Open overwrites both stored dates with today before padding and selects the Report
    /// tab instead of Unclaimed.
    /// </summary>
    [Tooltip("Lobby (AS3 Common/Report_Info.as): the page opens on the Report tab only, dates reset to today on every open")]
    [SerializeField] private bool reportOnly;

    /// <summary>
    /// Only SendClaim and SendCancel check this flag. Reprint and details still send.
    /// </summary>
    [Tooltip("Off for a game whose server has no claim / cancel message yet (Spin 95): those buttons send nothing.")]
    [SerializeField] private bool claimCancelEnabled = true;

    //Tab sprites (FLA ships an off/on pair for each)
    [Header("Tab sprites (FLA ships an off/on pair for each)")]
    [SerializeField] private Sprite[] tabOff = new Sprite[5];
    /// <summary>
    /// Indexed by the InfoTab value. A null entry, or an array shorter than the index, leaves that
    /// tab's current sprite unchanged.
    /// </summary>
    [SerializeField] private Sprite[] tabOn = new Sprite[5];

    [Header("Root")]
    [SerializeField] private GameObject Info_page;
    /// <summary>
    /// Status line for SetMsg. Its font is also the fallback for row cells and header labels when
    /// rowFont is not set.
    /// </summary>
    [SerializeField] private TextMeshProUGUI Info_Msg;

    [Header("Tabs")]
    [SerializeField] private Button Result_Btn;
    [SerializeField] private Button GameHistory_Btn;
    [SerializeField] private Button Rules_Btn;
    [SerializeField] private Button Report_Btn;
    [SerializeField] private Button Unclaim_Btn;
    [SerializeField] private Button Close_mc;

    [Header("Content")]
    [SerializeField] private GameObject History_Details;
    [SerializeField] private GameObject Result_Details;
    [SerializeField] private GameObject Report_Details;
    /// <summary>
    /// Parent of the scroll viewport and the scroll bar parts. Its rect width divided by 1920 is
    /// the scale that Place, DragFace and LateUpdate use.
    /// </summary>
    [SerializeField] private GameObject Table;
    /// <summary>
    /// If this is unassigned, EnsureTable creates it. Either way, EnsureTable reparents it into the
    /// masked viewport, so rows must be added only after EnsureTable.
    /// </summary>
    [SerializeField] private RectTransform TableContent;
    /// <summary>
    /// Shown by each request and hidden by the reply handlers. AnimateLoader cycles loaderFrames on
    /// it while it is active.
    /// </summary>
    [SerializeField] private GameObject Info_Loader;
    [SerializeField] private Sprite[] loaderFrames;

    /// <summary>
    /// Reply event names depend on gameId: "tr" and "sp" get their own names and any other value
    /// uses the LC names. OnEnable and OnDisable both read these properties, so gameId must not
    /// change while the component is enabled, or different names would be unsubscribed.
    /// </summary>
    private string InfoHistoryEvent =>
        gameId == "tr" ? "TR_INFO_HISTORY" : gameId == "sp" ? "SPIN95_INFO_HISTORY" : "LC_INFO_HISTORY";
    private string InfoResultEvent =>
        gameId == "tr" ? "TR_INFO_RESULT"  : gameId == "sp" ? "SPIN95_INFO_RESULT"  : "LC_INFO_RESULT";
    private string AllClaimSuccessEvent =>
        gameId == "tr" ? "TR_ALL_CLAIM_SUCCESS" : gameId == "sp" ? "SPIN95_ALL_CLAIM_SUCCESS" : "LC_ALL_CLAIM_SUCCESS";
    /// <summary>
    /// There is no "already claimed" event for "sp". The null value tells OnEnable and OnDisable to
    /// skip that subscription.
    /// </summary>
    private string AllClaimAlreadyEvent =>
        gameId == "tr" ? "TR_ALL_CLAIM_ALREADY" : gameId == "sp" ? null                      : "LC_ALL_CLAIM_ALREADY";

    /// <summary>
    /// The tab currently shown. Reply handlers compare against it and drop replies meant for
    /// another tab. Its starting value is also the tab that Awake's ApplyTabSprites highlights.
    /// </summary>
    private InfoTab current = InfoTab.Unclaimed;
    /// <summary>
    /// Date labels gathered from every detail panel by CollectDetailControls. SetDateTexts writes
    /// the Globe dates into all of them.
    /// </summary>
    private readonly List<TextMeshProUGUI> sDateTexts = new List<TextMeshProUGUI>();
    private readonly List<TextMeshProUGUI> eDateTexts = new List<TextMeshProUGUI>();
    /// <summary>
    /// Transparent hit images of the rows now shown. Row clicks clear every tint through this list,
    /// and ClearRows empties it together with the rows.
    /// </summary>
    private readonly List<Image> rowHits = new List<Image>();

    //List-pane layouts: history (column 9 is the hidden ticket id) and report (8 data columns over 1920)
    static readonly float[] HistoryCols = { 0, 290, 532, 720, 897, 1084, 1307, 1559, 1920 };
    static readonly float[] ReportCols  = { 0, 237, 472, 709, 945, 1182, 1419, 1654, 1920 };
    static readonly string[] ReportHeads = { "FROM DATE", "TO DATE", "SALE POINT", "WIN POINT",
                                             "END POINT", "COMMI POINT", "NTP POINT", "OPERATOR POINT" };
    static readonly Color LineColor = new Color32(128, 128, 128, 255);
    /// <summary>
    /// Colour SetDateTexts applies to every date label each time it writes them.
    /// </summary>
    static readonly Color DateColor = new Color32(255, 255, 0, 255);

    //Inner padding of a glowing card/suit `_info` sprite (8 px each side)
    internal static float GlowPad(Sprite s) =>
        s != null && s.name.EndsWith("_info") ? 8f : 0;
    //Lucky Card H1 draw: rank indexed by card/4, suit by card%4, {x, y, w, h} px
    internal static readonly float[,] H1Rank = {
        {  0.02f,   0, 143.05f, 123.75f },
        {  4.42f,   0, 122.46f, 120.99f },
        { -0.05f, 0.02f, 126.8f, 111.04f },
    };
    /// <summary>
    /// One row per suit, chosen by card % 4 in CardSymb. The columns are x, y, width and height,
    /// each multiplied by the caller's scale. Unlike the rank sprites, suit sprites get no
    /// glow-padding correction.
    /// </summary>
    internal static readonly float[,] H1Suit = {
        { 131.25f, 59.55f,  90.02f,  77.44f },
        { 129.25f, 49.25f,  86.48f,  86.48f },
        { 134.8f,  52.4f,   80,      94 },
        { 132.1f,  53.5f,   80.93f,  89.5f },
    };

    /// <summary>
    /// Subscribes the reply handlers. Each one receives the reply as an unparsed JSON string.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe<string>(InfoHistoryEvent, OnInfoHistory);
        EventDispatcher.Instance.Subscribe<string>(InfoResultEvent, OnInfoResult);
        // AGENT_REPORT is a fixed name, not chosen by gameId, so OnAgentReport itself checks that
        // this page is open and on the Report tab.
        EventDispatcher.Instance.Subscribe<string>("AGENT_REPORT", OnAgentReport);
        EventDispatcher.Instance.Subscribe<string>(AllClaimSuccessEvent, OnAllClaimReply);
        if (AllClaimAlreadyEvent != null)
            EventDispatcher.Instance.Subscribe<string>(AllClaimAlreadyEvent, OnAllClaimReply);
    }

    /// <summary>
    /// Mirrors OnEnable exactly, name for name, so the same handlers are removed.
    /// </summary>
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>(InfoHistoryEvent, OnInfoHistory);
        EventDispatcher.Instance.Unsubscribe<string>(InfoResultEvent, OnInfoResult);
        EventDispatcher.Instance.Unsubscribe<string>("AGENT_REPORT", OnAgentReport);
        EventDispatcher.Instance.Unsubscribe<string>(AllClaimSuccessEvent, OnAllClaimReply);
        if (AllClaimAlreadyEvent != null)
            EventDispatcher.Instance.Unsubscribe<string>(AllClaimAlreadyEvent, OnAllClaimReply);
    }

    //==================== Calendars (AS3 cal1 / cal2 under Info_page.cale)
    [Header("Calendars (AS3 cal1 / cal2 under Info_page.cale)")]
    [SerializeField] private RectTransform cale;
    /// <summary>
    /// Assigned to the static DatePicker.RoundSprite in Awake, before any picker is created.
    /// </summary>
    [SerializeField] private Sprite calendarSprite;
    /// <summary>
    /// cal1 edits Globe.Start_date and cal2 edits Globe.End_date. Both stay null when cale is
    /// missing, so every caller uses the ?. operator.
    /// </summary>
    private DatePicker cal1, cal2;

    /// <summary>
    /// Without cale no pickers exist, and the date buttons then do nothing visible.
    /// </summary>
    private void BuildCalendars()
    {
        if (cale == null) return;
        // Moves the calendar container to last place among its siblings, so it draws above the
        // rest of the page.
        cale.SetAsLastSibling();
        cal1 = MakePicker("cal1");
        cal2 = MakePicker("cal2");
        // A null date leaves Globe unchanged and keeps the calendar open with an error message. A
        // valid date is stored, shown in every date label, clears the message and closes both
        // calendars.
        cal1.OnDatePicked += date =>
        {
            if (date == null) { SetMsg("Selected date is wrong"); return; }
            Globe.Start_date = date;
            SetDateTexts();
            SetMsg("");
            HideCalendars();
        };
        cal2.OnDatePicked += date =>
        {
            if (date == null) { SetMsg("Selected date is wrong"); return; }
            Globe.End_date = date;
            SetDateTexts();
            SetMsg("");
            HideCalendars();
        };
    }

    /// <summary>
    /// Creates a hidden picker centred in cale. ShowStartCalendar or ShowEndCalendar makes it
    /// visible.
    /// </summary>
    private DatePicker MakePicker(string n)
    {
        var go = new GameObject(n, typeof(RectTransform), typeof(DatePicker));
        go.transform.SetParent(cale, false);
        var rt = go.GetComponent<RectTransform>();
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition = Vector2.zero;
        go.SetActive(false);
        return go.GetComponent<DatePicker>();
    }

    //==================== Hookups (names checked against InfoPage.prefab)
    private void CollectDetailControls()
    {
        // Each panel is searched only for direct children with the exact names used below. A name
        // that is not found is skipped without error.
        foreach (var panel in new[] { History_Details, Result_Details, Report_Details })
        {
            if (panel == null) continue;
            var s = panel.transform.Find("SDate_txt");
            if (s != null) sDateTexts.Add(s.GetComponent<TextMeshProUGUI>());
            var e = panel.transform.Find("EDate_txt");
            if (e != null) eDateTexts.Add(e.GetComponent<TextMeshProUGUI>());

            // The history pane adds only its date labels here. Its date and view buttons are the
            // serialized SDate_Btn, EDate_Btn and History_View, which HookButtons wires.
            if (panel == History_Details) continue;
            Hook(FindButton(panel, "SDate_Btn"), ShowStartCalendar);
            Hook(FindButton(panel, "EDate_Btn"), ShowEndCalendar);
            // Result_View and Report_View both call Refresh, which sends the request for whichever
            // tab is current.
            Hook(FindButton(panel, "Result_View"), Refresh);
            Hook(FindButton(panel, "Report_View"), Refresh);
            Hook(FindButton(panel, "Print_Report"), PrintReport);
        }
    }

    /// <summary>
    /// Transform.Find with a plain name looks only at direct children. Returns null if the child or
    /// its Button is missing.
    /// </summary>
    private static Button FindButton(GameObject panel, string n)
    {
        var t = panel.transform.Find(n);
        return t != null ? t.GetComponent<Button>() : null;
    }

    /// <summary>
    /// Wires the tab buttons, the close button, the history date buttons and the bottom-row
    /// actions. Any null button is skipped by Hook.
    /// </summary>
    private void HookButtons()
    {
        Hook(Result_Btn, () => SelectTab(InfoTab.Result));
        Hook(GameHistory_Btn, () => SelectTab(InfoTab.GameHistory));
        Hook(Rules_Btn, () => SelectTab(InfoTab.Rules));
        Hook(Report_Btn, () => SelectTab(InfoTab.Report));
        Hook(Unclaim_Btn, () => SelectTab(InfoTab.Unclaimed));
        Hook(Close_mc, Close);

        Hook(SDate_Btn, ShowStartCalendar);
        Hook(EDate_Btn, ShowEndCalendar);
        Hook(History_View, Refresh);

        Hook(AllClaim_mc, SendAllClaim);
        Hook(Claim_mc, SendClaim);
        Hook(Cancel_mc, SendCancel);
        Hook(Reprint_mc, SendReprint);
        Hook(Details_mc, ShowBetDetails);
    }

    /// <summary>
    /// Removing the listener first means a repeated call with an equal delegate, such as the same
    /// method group, does not register the action twice.
    /// </summary>
    private static void Hook(Button b, UnityEngine.Events.UnityAction a)
    {
        if (b == null) return;
        b.onClick.RemoveListener(a);
        b.onClick.AddListener(a);
    }

    //==================== Open / close / tabs
    public void Open()
    {
        // The invariant culture keeps the digits and separators fixed whatever the device locale.
        string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        if (reportOnly)
        {
            Globe.Start_date = today;
            Globe.End_date = today;
        }
        // Empty dates fall back to today. PadDate then normalises single-digit parts of stored
        // dates, so the parts 7 and 9 become 07 and 09.
        Globe.Start_date = PadDate(string.IsNullOrEmpty(Globe.Start_date) ? today : Globe.Start_date);
        Globe.End_date = PadDate(string.IsNullOrEmpty(Globe.End_date) ? today : Globe.End_date);
        SetDateTexts();
        Show(Info_page, true);
        // Clicks stay blocked until FinishRows lays out a reply or Close runs.
        Globe.infoPageClickAllow = false;
        // SelectTab ends with Refresh, so opening the page always sends a request for the chosen
        // tab.
        SelectTab(reportOnly ? InfoTab.Report : InfoTab.Unclaimed);
    }

    //true while the page is up
    public bool IsOpen => Info_page != null && Info_page.activeInHierarchy;

    //refresh the history / unclaimed list while it is showing
    public void RefreshHistory()
    {
        // Refreshes only the two list tabs. On any other tab this call does nothing.
        if (current == InfoTab.GameHistory || current == InfoTab.Unclaimed) Refresh();
    }

    /// <summary>
    /// Removes the rows and unblocks clicks. Globe.Draw_Id is left as it was.
    /// </summary>
    public void Close()
    {
        HideCalendars();
        ClearRows();
        Show(Info_page, false);
        Globe.infoPageClickAllow = true;
    }

    /// <summary>
    /// Switching tabs hides calendars, clears the message, shows the matching panels and buttons,
    /// restyles the tab buttons and sends a new request through Refresh.
    /// </summary>
    public void SelectTab(InfoTab tab)
    {
        current = tab;
        Globe.Last_Clicked_Info = tab.ToString();
        HideCalendars();
        SetMsg("");

        // GameHistory and Unclaimed share History_Details and the bottom-row buttons. They differ
        // only in how OnInfoHistory filters rows.
        bool grid = tab == InfoTab.GameHistory || tab == InfoTab.Unclaimed;
        Show(History_Details, grid);
        Show(Result_Details, tab == InfoTab.Result);
        Show(Report_Details, tab == InfoTab.Report);
        // The table stays visible on every tab, including Rules. There Refresh only clears the
        // rows and hides the loader.
        Show(Table, true);

        Show(AllClaim_mc, grid && !string.IsNullOrEmpty(allClaimMsg));
        Show(Cancel_mc, grid);
        Show(Claim_mc, grid);
        Show(Details_mc, grid);
        Show(Reprint_mc, grid);
        ApplyTabSprites();
        Refresh();
    }

    /// <summary>
    /// Tab i gets its "on" sprite when i equals the value of current, and its "off" sprite
    /// otherwise. For example, Report (3) lights tabs[3] and dims the other four.
    /// </summary>
    private void ApplyTabSprites()
    {
        Button[] tabs = { Result_Btn, GameHistory_Btn, Rules_Btn, Report_Btn, Unclaim_Btn };
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] == null) continue;
            var img = tabs[i].GetComponent<Image>();
            if (img == null) continue;
            Sprite s = (int)current == i ? (tabOn != null && i < tabOn.Length ? tabOn[i] : null)
                                         : (tabOff != null && i < tabOff.Length ? tabOff[i] : null);
            if (s != null) img.sprite = s;
        }
    }

    /// <summary>
    /// Hides the other picker first, so only one calendar is open at a time.
    /// </summary>
    public void ShowStartCalendar()
    {
        cal2?.gameObject.SetActive(false);
        cal1?.gameObject.SetActive(true);
    }

    public void ShowEndCalendar()
    {
        cal1?.gameObject.SetActive(false);
        cal2?.gameObject.SetActive(true);
    }

    private void HideCalendars()
    {
        cal1?.gameObject.SetActive(false);
        cal2?.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the Globe dates into every gathered label, skipping any entry whose component was
    /// missing.
    /// </summary>
    private void SetDateTexts()
    {
        foreach (var t in sDateTexts)
            if (t != null) { t.text = Globe.Start_date; t.color = DateColor; }
        foreach (var t in eDateTexts)
            if (t != null) { t.text = Globe.End_date; t.color = DateColor; }
    }

    //==================== Requests (AS3 connectAndSend_Result / History / Report)
    public void Refresh()
    {
        // Empty dates become today before the request is built. Unlike Open, this step does not
        // pad the dates.
        EnsureDates();
        HideCalendars();
        // Clears rows before sending, so stale rows never stay on screen while the reply is
        // awaited.
        ClearRows();
        switch (current)
        {
            case InfoTab.Result: if (Available(resultMsg)) SendResultRequest(); break;
            case InfoTab.GameHistory:
            case InfoTab.Unclaimed: if (Available(historyMsg)) SendHistoryRequest(); break;
            // The report tab checks gameId rather than a message name, because gameId is what
            // becomes the report's game_name.
            case InfoTab.Report: if (Available(gameId)) SendReportRequest(); break;
            // Rules, and any other value, sends nothing. The loader is hidden in case a previous
            // request left it showing.
            default: Show(Info_Loader, false); break;
        }
    }

    /// <summary>
    /// Requests one day's results: only Start_date is sent.
    /// </summary>
    private void SendResultRequest()
    {
        Show(Info_Loader, true);
        // Values are inserted without JSON escaping, so the message stays well formed only while
        // they contain no quote or backslash.
        SendServerMsg.SendMsg("{\"session_key\":\"" + Globe.SessionKey + "\"," +
            "\"msg\":\"" + resultMsg + "\"," +
            "\"date\":\"" + Globe.Start_date + "\"}");
    }

    private void SendHistoryRequest()
    {
        Show(Info_Loader, true);
        // agent_id is written as a bare JSON number with invariant formatting, with no quotes.
        SendServerMsg.SendMsg("{\"session_key\":\"" + Globe.SessionKey + "\"," +
            "\"msg\":\"" + historyMsg + "\"," +
            "\"start_date\":\"" + Globe.Start_date + "\"," +
            "\"end_date\":\"" + Globe.End_date + "\"," +
            "\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture) + "}");
    }

    /// <summary>
    /// Pads both dates and rewrites the labels before sending, so the dates on screen match the
    /// dates in the request.
    /// </summary>
    private void SendReportRequest()
    {
        Show(Info_Loader, true);
        //pad single-digit month/day before sending
        Globe.Start_date = PadDate(Globe.Start_date);
        Globe.End_date = PadDate(Globe.End_date);
        SetDateTexts();
        SendServerMsg.SendMsg("{\"msg\":\"report_summary\"," +
            "\"session_key\":\"" + Globe.SessionKey + "\"," +
            "\"agent_id\":" + Globe.Agent_ID.ToString(CultureInfo.InvariantCulture) + "," +
            "\"game_name\":\"" + gameId + "\"," +
            "\"start_date\":\"" + Globe.Start_date + "\"," +
            "\"end_date\":\"" + Globe.End_date + "\"}");
    }

    /// <summary>
    /// Fills only empty dates with today. Existing values are kept as they are.
    /// </summary>
    private void EnsureDates()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        if (string.IsNullOrEmpty(Globe.Start_date)) Globe.Start_date = today;
        if (string.IsNullOrEmpty(Globe.End_date)) Globe.End_date = today;
        SetDateTexts();
    }

    /// <summary>
    /// An empty name hides the loader, shows "Not Available" and returns false, and the caller then
    /// sends nothing.
    /// </summary>
    private bool Available(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Show(Info_Loader, false);
            SetMsg("Not Available");
            return false;
        }
        return true;
    }

    //yyyy-M-d → yyyy-MM-dd; anything not in three parts passes through
    private static string PadDate(string d)
    {
        // Null becomes "", which splits into one part, so the original null is returned. Only
        // three-part values are padded, and the year is never padded: "a-7-9" becomes "a-07-09",
        // while a value with no dashes passes through unchanged.
        string[] p = (d ?? "").Split('-');
        return p.Length != 3 ? d : p[0] + "-" + p[1].PadLeft(2, '0') + "-" + p[2].PadLeft(2, '0');
    }

    //AS3 Report_txt.Press_print_button → Report_print()
    private void PrintReport()
    {
        // lastReport is set only by OnAgentReport, so the report must be viewed before printing.
        // The values go to Printer in the order from, to, sale, win, balance, operator,
        // commission, ntp, so indexes 7, 5 and 6 are passed in that order.
        HideCalendars();
        if (lastReport == null) { SetMsg("View the report first"); return; }
        Printer.ReportPrint(gameId == "tr" ? "Triple Chance Timer Report"
                          : gameId == "sp" ? "Spin 95 Timer Report" : "Lucky Card Timer Report",
            lastReport[0], lastReport[1], lastReport[2], lastReport[3],
            lastReport[4], lastReport[7], lastReport[5], lastReport[6]);
    }

    //==================== Row actions
    private string AgentId => Globe.Agent_ID.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The loader is shown after sending. OnAllClaimReply hides it on the success reply, or on the
    /// already-claimed reply where that event exists.
    /// </summary>
    private void SendAllClaim()
    {
        HideCalendars();
        if (!Available(allClaimMsg)) return;
        SendServerMsg.SendMsg("{\"msg\":\"" + allClaimMsg + "\"," +
            "\"session_key\":\"" + Globe.SessionKey + "\"," +
            "\"agent_id\":" + AgentId + "," +
            "\"start_date\":\"" + Globe.Start_date + "\"," +
            "\"end_date\":\"" + Globe.End_date + "\"}");
        Show(Info_Loader, true);
    }

    /// <summary>
    /// Needs claimCancelEnabled and a row selected through MakeSelectable. With no selection it
    /// returns silently and shows no message.
    /// </summary>
    private void SendClaim()
    {
        HideCalendars();
        if (!claimCancelEnabled) { SetMsg("Not Available"); return; }
        if (Globe.Draw_Id == null) return; //AS3 Press_claim_button: no Msg until the request is valid
        switch (gameId)
        {
            // Only the three known game ids send a claim. Any other gameId shows "Not Available".
            case "lc": case "tr": case "sp": SendDamageClaim(); break;
            default: SetMsg("Not Available"); break;
        }
    }

    private void SendCancel()
    {
        HideCalendars();
        if (!claimCancelEnabled) { SetMsg("Not Available"); return; }
        // Unlike claim, cancel tells the user when no ticket is selected.
        if (Globe.Draw_Id == null) { SetMsg("No Current Bet To cancel"); return; }
        switch (gameId)
        {
            case "lc": case "tr": case "sp": SendTicketCancel(); break;
            default: SetMsg("Not Available"); break;
        }
    }

    /// <summary>
    /// Sends the selected ticket id with the msg value "rePrint". It does not check
    /// claimCancelEnabled.
    /// </summary>
    private void SendReprint()
    {
        HideCalendars();
        if (Globe.Draw_Id == null) return;
        switch (gameId)
        {
            case "lc": case "tr": case "sp": SendBetDetails("rePrint"); break;
            default: SetMsg("Not Available"); break;
        }
    }

    /// <summary>
    /// Same frame as reprint, but with the msg value "fetchBet".
    /// </summary>
    private void ShowBetDetails()
    {
        HideCalendars();
        if (Globe.Draw_Id == null) return;
        switch (gameId)
        {
            case "lc": case "tr": case "sp": SendBetDetails("fetchBet"); break;
            default: SetMsg("Not Available"); break;
        }
    }

    /// <summary>
    /// Sends the selected ticket as ack_no in a barcode_scan message whose barcode_no is the fixed
    /// literal shown.
    /// </summary>
    private void SendDamageClaim()
    {
        Debug.Log("InfoPage [" + gameId + "] CLAIM ack_no='" + Globe.Draw_Id + "'");
        //AS3 Press_claim_button always wrote this literal field; the live server only
        //treats the field as the special damaged-ticket case for Lucky Card / Triple Chance
        SendServerMsg.SendMsg("{\"msg\":\"barcode_scan\"," +
            "\"agent_id\":" + AgentId + "," +
            "\"ack_no\":\"" + Globe.Draw_Id + "\"," +
            "\"barcode_no\":\"barcode_damage\"," +
            "\"session_key\":\"" + Globe.SessionKey + "\"}");
    }

    /// <summary>
    /// Unlike the claim message, this frame carries no agent_id.
    /// </summary>
    private void SendTicketCancel()
    {
        Debug.Log("InfoPage [" + gameId + "] CANCEL ack_no='" + Globe.Draw_Id + "'");
        //same frame as barcode_scan, with its own message and an empty barcode field
        SendServerMsg.SendMsg("{\"msg\":\"cancel_Ticket\"," +
            "\"ack_no\":\"" + Globe.Draw_Id + "\"," +
            "\"barcode_no\":\"\"," +
            "\"session_key\":\"" + Globe.SessionKey + "\"}");
    }

    /// <summary>
    /// Shared by reprint and details. Only the msg value differs between them.
    /// </summary>
    private void SendBetDetails(string msg)
    {
        Debug.Log("InfoPage [" + gameId + "] " + msg + " ack_no='" + Globe.Draw_Id + "'");
        SendServerMsg.SendMsg("{\"session_key\":\"" + Globe.SessionKey + "\"," +
            "\"ack_no\":\"" + Globe.Draw_Id + "\"," +
            "\"msg\":\"" + msg + "\"," +
            "\"agent_id\":" + AgentId + "}");
    }

    /// <summary>
    /// Stretches a transparent Image over the whole row to catch clicks. An Image with alpha 0
    /// still receives raycasts, and the row's text and line children have raycastTarget off.
    /// </summary>
    private void MakeSelectable(RectTransform row, string ticketId)
    {
        var hit = new GameObject("hit", typeof(RectTransform), typeof(Image));
        var hr = (RectTransform)hit.transform;
        hr.SetParent(row, false);
        hr.anchorMin = Vector2.zero;
        hr.anchorMax = Vector2.one;
        hr.offsetMin = hr.offsetMax = Vector2.zero;
        var img = hit.GetComponent<Image>();
        img.color = new Color(0, 0, 0, 0);
        // Registering the image is what lets a later click clear this row's tint.
        rowHits.Add(img);
        var b = hit.AddComponent<Button>();
        // A click untints every row, tints this one 20% black, and makes its ticket the target of
        // the claim, cancel, reprint and details buttons.
        b.onClick.AddListener(() =>
        {
            foreach (var h in rowHits) if (h != null) h.color = new Color(0, 0, 0, 0);
            img.color = new Color(0, 0, 0, 0.2f);
            Globe.Draw_Id = ticketId;
            HideCalendars();
        });
    }

    //==================== Replies
    private void OnAllClaimReply(string json)
    {
        // Only hides the loader. The list is not reloaded here.
        Show(Info_Loader, false);
    }

    /// <summary>
    /// Builds the history or unclaimed list from parallel arrays in the reply. The arrays are
    /// matched by index.
    /// </summary>
    private void OnInfoHistory(string json)
    {
        Show(Info_Loader, false);
        // A reply that arrives after the user has switched tabs still hides the loader, but draws
        // nothing.
        if (current != InfoTab.GameHistory && current != InfoTab.Unclaimed) return;
        var o = Parse(json);
        if (o == null) return;

        // Each Fill replaces its Globe list completely. A missing or non-array key leaves that
        // list empty.
        Fill(Globe.Info_TicketId, o, "TicketId");
        Fill(Globe.Info_GameId, o, "GameId");
        Fill(Globe.Info_Play, o, "Play");
        Fill(Globe.Info_Won, o, "Won");
        // The key must match the server field exactly as written.
        Fill(Globe.Info_Cliam, o, "Cliam");
        Fill(Globe.Info_Result, o, "Result");
        Fill(Globe.Info_DrawTime, o, "DrawTime");
        Fill(Globe.Info_TicketTime, o, "TicketTime");

        ClearRows();
        bool unclaimed = current == InfoTab.Unclaimed;
        float y = 0;
        int shown = 0;
        // The number of rows follows the Result array. Shorter lists fill the missing cells with
        // "" through At.
        for (int i = 0; i < Globe.Info_Result.Count; i++)
        {
            //"NO" = not claimed yet; the unclaimed tab hides the rest
            if (unclaimed && At(Globe.Info_Cliam, i) != "NO") continue;
            // y grows only for rows actually drawn. For example, with claim values YES, NO, NO on
            // the unclaimed tab, rows go at y 0 and 76 and FinishRows receives 152.
            var row = NewRow(y, HistoryRowH); //AS3 hst_1.hst_1_y = i*height
            // Only the first drawn row gets a top separator line, and only when there is no plate
            // sprite.
            RowBg(row, historyRowSprite, HistoryCols, HistoryRowH, shown == 0, false);
            ColText(row, HistoryCols, 0, At(Globe.Info_TicketId, i), 50, HistoryRowH);
            ColText(row, HistoryCols, 1, At(Globe.Info_GameId, i), 50, HistoryRowH);
            ColText(row, HistoryCols, 2, At(Globe.Info_Play, i), 50, HistoryRowH);
            ColText(row, HistoryCols, 3, Trim2(At(Globe.Info_Won, i)), 50, HistoryRowH);
            ColText(row, HistoryCols, 4, At(Globe.Info_Cliam, i), 50, HistoryRowH);
            ColText(row, HistoryCols, 6, At(Globe.Info_DrawTime, i), 50, HistoryRowH);
            ColText(row, HistoryCols, 7, At(Globe.Info_TicketTime, i), 50, HistoryRowH);
            // Only the part before the first '-' is shown as the result symbol.
            string[] res = At(Globe.Info_Result, i).Split('-');
            string symb = res[0];
            // The comparison includes the trailing space exactly as written. That value shows
            // PENDING instead of card art or text.
            if (symb == "none ") ColText(row, HistoryCols, 5, "PENDING", 50, HistoryRowH);
            else if (HasCardArt) CardSymb(row, 1150, 12.94f, 0.3513f, symb);   //HST_SYMB_X/Y/SIZE (px×.01)
            else ColText(row, HistoryCols, 5, symb, 50, HistoryRowH);
            // The ticket id here is the value that claim, cancel and reprint send as ack_no.
            MakeSelectable(row, At(Globe.Info_TicketId, i));
            y += HistoryRowH;
            shown++;
        }
        FinishRows(y);
    }

    /// <summary>
    /// Builds the result list: one row per entry, showing the draw time and the winning symbol.
    /// </summary>
    private void OnInfoResult(string json)
    {
        Show(Info_Loader, false);
        if (current != InfoTab.Result) return;
        var o = Parse(json);
        if (o == null) return;
        // The status is checked before any array is read. "NoDataAvailable" clears the table and
        // returns without calling FinishRows.
        if ((string)o["status"] == "NoDataAvailable") //AS3: results.gotoAndStop(2); return
        {
            ClearRows();
            SetMsg("No Data Available");
            return;
        }

        Fill(Globe.History_win_Array, o, "Result");
        Fill(Globe.History_Slot_Array, o, "Slot");
        Fill(Globe.History_Drawtime_Array, o, "DrawTime");

        ClearRows();
        // Rows start 10 px down and are 50 px apart, so four results give rows at y 10, 60, 110
        // and 160, and a content height of 210.
        float y = ResultTopGap;
        for (int i = 0; i < Globe.History_win_Array.Count; i++)
        {
            var row = NewRow(y, ResultRowH);
            // Draw time is left-aligned from x 20, 900 px wide, with auto-size up to 42.
            Cell(row, "Dtime", ResultLeft, 0, 900, ResultRowH, At(Globe.History_Drawtime_Array, i),
                42, TextAlignmentOptions.Left);
            // Card art replaces the text only when exactly 3 rank and 4 suit sprites are assigned.
            if (HasCardArt) CardSymb(row, 980.17f, 0.14f, 0.3659f, At(Globe.History_win_Array, i));
            else Cell(row, "Dwin", 981, 0, 200, ResultRowH, At(Globe.History_win_Array, i),
                42, TextAlignmentOptions.Left);
            y += ResultRowH;
        }
        FinishRows(y);
    }

    //one stat row: both dates and six totals
    private void OnAgentReport(string json)
    {
        // Because the event name is shared, the reply is drawn only while the page is visible on
        // the Report tab. Otherwise the loader is left alone too.
        if (Info_page == null || !Info_page.activeInHierarchy ||
            current != InfoTab.Report) return;
        Show(Info_Loader, false);
        var o = Parse(json);
        if (o == null) return;

        ClearRows();
        // One row at y 4. The FinishRows height of 84 is that 4 plus the 76 px row plus 4 below
        // it.
        var row = NewRow(4, ReportRowH);
        RowBg(row, reportRowSprite, ReportCols, ReportRowH, true, true);
        // The order matches ReportHeads. Missing fields become "", which Trim2 passes through
        // unchanged.
        string[] vals = { Globe.Start_date, Globe.End_date,
                          Trim2(Str(o["bet"])), Trim2(Str(o["won"])), Trim2(Str(o["cash_balance"])),
                          Trim2(Str(o["profit"])), Trim2(Str(o["net"])), Trim2(Str(o["purchase"])) };
        for (int i = 0; i < vals.Length; i++)
            ColText(row, ReportCols, i, vals[i], 42, ReportRowH);
        // Kept for PrintReport, which reorders these values for Printer.
        lastReport = vals;
        FinishRows(84);
    }

    //==================== Layout: anchored from the original FLA object positions
    bool HasCardArt => rankSprites != null && rankSprites.Length == 3 && suitSprites != null && suitSprites.Length == 4;

    //all positions are measured on a 1920-wide page and rescaled by actual-width/1920
    [Header("Row art (Flash H1 card = rank + suit, B1 = N/2X/3X/4X) - leave empty for text results")]
    [SerializeField] private Sprite[] rankSprites;   //H1: INFO_RANK_Card_1..3 (0-based)
    /// <summary>
    /// Chosen by card % 4. HasCardArt requires exactly four entries.
    /// </summary>
    [SerializeField] private Sprite[] suitSprites;   //H1: INFO_SUIT_random_1..4
    [SerializeField] private Sprite[] slotSprites;   //B1: INFO_SLOTSPIN_1..4 (N, 2X, 3X, 4X)
    /// <summary>
    /// Font for row cells. When it is null, Cell falls back to Info_Msg's font.
    /// </summary>
    [SerializeField] private TMP_FontAsset rowFont;

    //Row / header plates (design 'Tablet, print report 1')
    [Header("Row / header plates (design 'Tablet, print report 1')")]
    [SerializeField] private Sprite historyRowSprite, reportRowSprite, reportHeaderSprite;

    //Scroll bar (Flash Table.scrollTrack / scrollFace / btnUp / btnDown)
    [Header("Scroll bar (Flash Table.scrollTrack / scrollFace / btnUp / btnDown)")]
    [SerializeField] private Sprite scrollTrackSprite, scrollFaceSprite, scrollButtonSprite;
    /// <summary>
    /// A non-null viewport marks the table as already built, which EnsureTable checks.
    /// </summary>
    private RectTransform viewport, scrollFace;

    private UnityEngine.UI.ScrollRect scroll;
    /// <summary>
    /// Track, face and both arrow buttons, shown or hidden together by ShowScrollBar.
    /// </summary>
    private GameObject[] scrollParts;

    [Header("Dates")]
    [SerializeField] private TextMeshProUGUI SDate_txt, EDate_txt;
    [SerializeField] private Button SDate_Btn;
    [SerializeField] private Button EDate_Btn;
    [SerializeField] private Button History_View;
    [Header("Bottom row")]
    [SerializeField] private Button AllClaim_mc, Cancel_mc, Claim_mc, Details_mc, Reprint_mc;

    //Table clipping mask (scrollContainer_height=585.6)
    private const float MaskTop = 321.35f, MaskHeight = 585.6f;
    /// <summary>
    /// Heights in content units. HistoryRowH also sets the mouse-wheel step in EnsureTable.
    /// </summary>
    private const float HistoryRowH = 76, ResultRowH = 50, ReportRowH = 76, ResultTopGap = 10;
    private const float ResultLeft = 20;   //Flash Info_Resultmc text left padding
    /// <summary>
    /// The face travels 495.8 − 176 = 319.8 px, so its top moves between 388.2 and 708.0.
    /// </summary>
    private const float TrackTop = 388.2f, TrackHeight = 495.8f, FaceHeight = 176f;

    /// <summary>
    /// Null until the first report reply arrives, which is why PrintReport checks it.
    /// </summary>
    private string[] lastReport; //8 col values: From,To,sale,win,bal,commi,ntp,operator
    private Image loaderImg;
    /// <summary>
    /// Never reset, so the animation picks up where it stopped the next time the loader is shown.
    /// </summary>
    private float loaderClock;

    /// <summary>
    /// RoundSprite is assigned before BuildCalendars creates the pickers. The table itself is not
    /// built here; the first NewRow or FinishRows builds it.
    /// </summary>
    private void Awake()
    {
        DatePicker.RoundSprite = calendarSprite;
        BuildCalendars();
        CollectDetailControls();
        HookButtons();
        BuildReportHeader();
        ApplyTabSprites();
    }

    /// <summary>
    /// Maps a design box to Table-local units: scale s = Table width / 1920, anchored top-left,
    /// with y pointing down. With a Table 960 wide, s is 0.5, and MaskTop 321.35 becomes an
    /// anchored y of −160.675.
    /// </summary>
    private RectTransform Place(RectTransform rt, float x, float y, float w, float h)
    {
        var t = (RectTransform)Table.transform;
        float s = t.rect.width / 1920f;
        rt.SetParent(t, false);
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(x * s, -y * s);
        rt.sizeDelta = new Vector2(w * s, h * s);
        return rt;
    }

    /// <summary>
    /// Runs once. After the viewport exists, every later call returns at the first check.
    /// </summary>
    private void EnsureTable()
    {
        if (Table == null || viewport != null) return;
        //masked scroll viewport
        viewport = Place(new GameObject("maskedView", typeof(RectTransform),
            typeof(RectMask2D), typeof(Image), typeof(UnityEngine.UI.ScrollRect)).transform as RectTransform,
            0, MaskTop, 1920, MaskHeight);
        // Sibling index 0 puts the viewport behind Table's other children, including the scroll
        // parts added after it.
        viewport.SetSiblingIndex(0);
        viewport.GetComponent<Image>().color = Color.clear;
        if (TableContent == null)
            TableContent = new GameObject("contentMain", typeof(RectTransform)).transform as RectTransform;
        TableContent.SetParent(viewport, false);
        TableContent.pivot = TableContent.anchorMin = TableContent.anchorMax = new Vector2(0, 1);
        TableContent.anchoredPosition = Vector2.zero;
        // Rows copy this width in NewRow, so it must be set before any row is created.
        TableContent.sizeDelta = new Vector2(viewport.sizeDelta.x, 0);
        scroll = viewport.GetComponent<UnityEngine.UI.ScrollRect>();
        scroll.viewport = viewport; scroll.content = TableContent;
        // Clamped movement keeps content from scrolling past its ends, which the LateUpdate face
        // math assumes.
        scroll.horizontal = false; scroll.movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
        scroll.scrollSensitivity = HistoryRowH;

        //Flash scrollTrack & scrollFace
        var track = Picture("scrollTrack", scrollTrackSprite);
        Place(track, 1881.05f, TrackTop, 23.9f, TrackHeight);
        scrollFace = Picture("scrollFace", scrollFaceSprite);
        Place(scrollFace, 1880.3f, TrackTop, 24, FaceHeight);
        // The face must receive raycasts for the Drag trigger below to fire.
        scrollFace.GetComponent<Image>().raycastTarget = true;
        var up = Picture("btnUp", scrollButtonSprite);                 //Flash btnUp(1874.6, 331.1)
        Place(up, 1874.6f, 331.1f, 35.1f, 33.8f);
        var down = Picture("btnDown", scrollButtonSprite);             //the up arrow turned 180° about its centre
        Place(down, 1877.5f, 896.9f, 35.1f, 33.8f);
        // Rotating about the top-left corner would move the arrow. Switching the pivot to the
        // centre and moving it by half the scaled size keeps the same box on screen while turning
        // the arrow over.
        down.localEulerAngles = new Vector3(0, 0, 180);
        down.pivot = new Vector2(0.5f, 0.5f);
        down.anchoredPosition += new Vector2(down.sizeDelta.x * 0.5f, -down.sizeDelta.y * 0.5f);
        // +1 raises verticalNormalizedPosition, which moves the view toward the top of the list.
        // −1 moves it down.
        HoldToScroll(up.gameObject, +1);
        HoldToScroll(down.gameObject, -1);

        //face dragging moves the content under the fixed face
        OnEvent(scrollFace.gameObject, EventTriggerType.Drag, e => DragFace((PointerEventData)e));

        scrollParts = new[] { track.gameObject, scrollFace.gameObject, up.gameObject, down.gameObject };
        // Hidden until FinishRows finds that the content overflows the viewport.
        ShowScrollBar(false);
    }

    /// <summary>
    /// Every picture except the track takes clicks. A missing sprite is drawn fully transparent.
    /// </summary>
    private RectTransform Picture(string n, Sprite sp)
    {
        var go = new GameObject(n, typeof(RectTransform), typeof(Image));
        var img = go.GetComponent<Image>();
        img.sprite = sp;
        img.raycastTarget = n != "scrollTrack";
        if (sp == null) img.color = Color.clear; //hide any missing sprite
        return (RectTransform)go.transform;
    }

    /// <summary>
    /// −1, 0 or +1, set by the arrow buttons and applied every frame in LateUpdate.
    /// </summary>
    private float scrollDir;

    //AS3 Stepbtn_down/Stepbtn_up (All_pages.as): scrolls while held
    private void HoldToScroll(GameObject go, float dir)
    {
        // Pressing also closes any open calendar. Releasing the pointer or leaving the button
        // stops the scroll.
        OnEvent(go, EventTriggerType.PointerDown, _ => { scrollDir = dir; HideCalendars(); });
        OnEvent(go, EventTriggerType.PointerUp, _ => scrollDir = 0);
        OnEvent(go, EventTriggerType.PointerExit, _ => scrollDir = 0);
    }

    /// <summary>
    /// Reuses an existing EventTrigger, so several event types can share one object.
    /// </summary>
    private static void OnEvent(GameObject go, EventTriggerType type, System.Action<BaseEventData> a)
    {
        var trig = go.GetComponent<EventTrigger>();
        if (trig == null) trig = go.AddComponent<EventTrigger>();
        var e = new EventTrigger.Entry { eventID = type };
        e.callback.AddListener(e2 => a(e2));
        trig.triggers.Add(e);
    }

    /// <summary>
    /// Centres the face on the pointer. A pointer 636.1 design px below the Table top gives y =
    /// 636.1 − 388.2 − 88 = 159.9, which is half of the 319.8 travel, so the normalized position
    /// becomes 0.5.
    /// </summary>
    private void DragFace(PointerEventData e)
    {
        var t = (RectTransform)Table.transform;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
            t, e.position, e.pressEventCamera, out var p)) return;
        float pointUnit = t.rect.width / 1920f;
        float track = (t.rect.yMax - p.y) / pointUnit; // track top-to-bottom pixels
        float y = track - TrackTop - FaceHeight * 0.5f; // face travel 388.2..708.0
        scroll.verticalNormalizedPosition = 1 - Mathf.Clamp01(y / (TrackHeight - FaceHeight));
    }

    /// <summary>
    /// The loader animates before the early return, so it runs even when no table or scroll bar
    /// exists.
    /// </summary>
    private void LateUpdate()
    {
        AnimateLoader();
        if (scroll == null || scrollFace == null || !scrollFace.gameObject.activeSelf) return;
        float pointUnit = Table.transform.GetComponent<RectTransform>().rect.width / 1920f;
        float overflow = TableContent.rect.height - viewport.rect.height;
        // Moves 240 content units per second while an arrow is held. With an overflow of 480, a
        // full sweep takes 2 seconds.
        if (scrollDir != 0 && overflow > 0)
            scroll.verticalNormalizedPosition = Mathf.Clamp01(scroll.verticalNormalizedPosition +
                scrollDir * 240 * Time.deltaTime / overflow);
        // The inverse of DragFace: normalized position 1 puts the face top at 388.2, and 0 puts it
        // at 708.0.
        float y = TrackTop + (1 - scroll.verticalNormalizedPosition) * (TrackHeight - FaceHeight);
        scrollFace.anchoredPosition = new Vector2(scrollFace.anchoredPosition.x, -y * pointUnit);
    }

    //plays the loader frames at 24 fps while Info_Loader is shown
    private void AnimateLoader()
    {
        if (Info_Loader == null || !Info_Loader.activeInHierarchy ||
            loaderFrames == null || loaderFrames.Length == 0) return;
        // Looked up once: a child named "Loader" is preferred, otherwise the loader object's own
        // Image is used.
        if (loaderImg == null)
        {
            var t = Info_Loader.transform.Find("Loader");
            loaderImg = t != null ? t.GetComponent<Image>() : Info_Loader.GetComponent<Image>();
        }
        loaderClock += Time.unscaledDeltaTime;
        // Unscaled time keeps it running while the game is paused. With 1.5 s elapsed and 10
        // frames, 36 ticks land on frame 6.
        loaderImg.sprite = loaderFrames[(int)(loaderClock * 24) % loaderFrames.Length];
    }

    /// <summary>
    /// Hiding the bar also stops any hold-scroll, so a hidden arrow cannot keep moving the list.
    /// </summary>
    private void ShowScrollBar(bool on)
    {
        if (scrollParts != null) foreach (var g in scrollParts) g.SetActive(on);
        if (!on) scrollDir = 0;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so rows added in the same frame briefly
    /// coexist with the old ones in the hierarchy.
    /// </summary>
    private void ClearRows()
    {
        if (TableContent == null) return;
        for (int i = TableContent.childCount - 1; i >= 0; i--)
            Destroy(TableContent.GetChild(i).gameObject);
        rowHits.Clear();
        TableContent.sizeDelta = new Vector2(TableContent.sizeDelta.x, 0);
        ShowScrollBar(false);
    }

    //y is measured down from the content top; rows span the whole content width
    private RectTransform NewRow(float y, float h)
    {
        // Makes sure TableContent exists and sits inside the viewport before the row is parented
        // to it.
        EnsureTable();
        var row = new GameObject("draw_hist", typeof(RectTransform)).transform as RectTransform;
        row.SetParent(TableContent, false);
        row.pivot = row.anchorMin = row.anchorMax = new Vector2(0, 1);
        row.anchoredPosition = new Vector2(0, -y);
        row.sizeDelta = new Vector2(TableContent.sizeDelta.x, h);
        return row;
    }

    //after every row batch: set the content height, show the scroll bar only when it
    //overflows, and jump back to the top
    private void FinishRows(float height)
    {
        // A zero height here still hides the bar and unblocks clicks.
        EnsureTable();
        if (TableContent == null) return;
        TableContent.sizeDelta = new Vector2(TableContent.sizeDelta.x, height);
        TableContent.anchoredPosition = Vector2.zero;
        scroll.verticalNormalizedPosition = 1f;
        // Compares content height with the viewport's actual height. The bar appears only when the
        // rows overflow it.
        ShowScrollBar(height > viewport.rect.height);
        Globe.infoPageClickAllow = true;
    }

    //a plate sprite stretched over the row, or drawn separator lines without one
    private void RowBg(RectTransform row, Sprite plate, float[] cols, float h, bool top, bool box)
    {
        // Without a plate sprite, Grid draws separator lines instead.
        if (plate == null) { Grid(row, cols, h, top, box); return; }
        Img(row, "bg", plate, 0, 0, 1920, h, true);
        // Turning preserveAspect off makes the plate fill the whole 1920 × h row.
        row.Find("bg").GetComponent<Image>().preserveAspect = false;
    }

    //separator lines (#808080, 2px): optional top, always the bottom, and the column
    //seams (the outer edges too when boxed)
    private void Grid(RectTransform row, float[] cols, float h, bool top, bool box)
    {
        // Unboxed, only the inner seams are drawn: for HistoryCols, edges 1 to 7. Boxed, all edges
        // 0 to 8 are drawn, with 1920 clamped to 1918 so the 2 px right line stays inside the row.
        if (top) Line(row, 0, 0, 1920, 2);
        Line(row, 0, h - 2, 1920, 2);
        for (int i = box ? 0 : 1; i < cols.Length - (box ? 0 : 1); i++)
            Line(row, Mathf.Min(cols[i], 1918), 0, 2, h);
    }

    private static void Line(RectTransform row, float x, float y, float w, float h)
    {
        var go = new GameObject("line", typeof(RectTransform), typeof(Image));
        var rt = (RectTransform)go.transform;
        rt.SetParent(row, false);
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        var img = go.GetComponent<Image>();
        img.color = LineColor;
        img.raycastTarget = false;
    }

    /// <summary>
    /// Insets text 4 px on each side of its column. History column 0 gets x 4 and width 282.
    /// </summary>
    private void ColText(RectTransform row, float[] cols, int c, string v, float size, float h)
    {
        Cell(row, "c" + c, cols[c] + 4, 0, cols[c + 1] - cols[c] - 8, h, v, size, TextAlignmentOptions.Center);
    }

    /// <summary>
    /// Text shrinks as needed between 14 and size so long values fit the cell. Raycasts are off so
    /// the row's hit image receives clicks.
    /// </summary>
    private void Cell(RectTransform row, string n, float x, float y, float w, float h,
        string v, float size, TextAlignmentOptions align)
    {
        var go = new GameObject(n, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.SetParent(row, false);
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        var tmp = go.AddComponent<TextMeshProUGUI>();
        if (rowFont != null) tmp.font = rowFont;
        else if (Info_Msg != null) tmp.font = Info_Msg.font;
        tmp.fontStyle = FontStyles.Bold;
        tmp.color = Color.black;
        tmp.alignment = align;
        tmp.enableAutoSizing = true;
        tmp.fontSizeMin = 14;
        tmp.fontSizeMax = size;
        tmp.raycastTarget = false;
        tmp.text = v;
    }

    //==================== Card-art result draw (AS3 Common/LuckyCard/ResultCall.as)
    private void CardSymb(RectTransform row, float x, float top, float s, string card)
    {
        // Only 0 to 11 are drawn: rank n / 4 and suit n % 4, so "7" gives rank 1 and suit 3.
        // Anything else, including non-numbers, draws nothing and leaves the cell empty.
        if (!int.TryParse(card.Trim(), out int n) || n < 0 || n > 11) return;
        var rank = rankSprites[n / 4];
        var suit = suitSprites[n % 4];
        //the glow padding of an `_info` sprite is drawn outside the measured box
        if (rank != null)
        {
            int k = n / 4;
            float sx = H1Rank[k, 2] * s, sy = H1Rank[k, 3] * s;
            float pad = GlowPad(rank);
            // kx and ky convert sprite pixels to the drawn size, measured without the glow pad,
            // and the box is then grown by the pad on every side. With pad 8, a sprite 100 wide
            // and sx 50: kx = 50 / 84, and the box widens by about 9.5 and shifts left by about
            // 4.8.
            float kx = sx / (rank.rect.width - pad * 2), ky = sy / (rank.rect.height - pad * 2);
            Img(row, "rank", rank, x + H1Rank[k, 0] * s - pad * kx, top + H1Rank[k, 1] * s - pad * ky,
                sx + pad * 2 * kx, sy + pad * 2 * ky, false);
        }
        if (suit != null)
        {
            int k = n % 4;
            Img(row, "suit", suit, x + H1Suit[k, 0] * s, top + H1Suit[k, 1] * s,
                H1Suit[k, 2] * s, H1Suit[k, 3] * s, false);
        }
    }

    /// <summary>
    /// Places a sprite at a top-left design box inside the row. It never takes raycasts.
    /// </summary>
    private static void Img(RectTransform row, string n, Sprite sp, float x, float y,
        float w, float h, bool keepAspect = true)
    {
        var go = new GameObject(n, typeof(RectTransform), typeof(Image));
        var rt = (RectTransform)go.transform;
        rt.SetParent(row, false);
        rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
        rt.anchoredPosition = new Vector2(x, -y);
        rt.sizeDelta = new Vector2(w, h);
        var im = go.GetComponent<Image>();
        im.sprite = sp;
        im.preserveAspect = keepAspect;
        im.raycastTarget = false;
    }

    /// <summary>
    /// Builds the report header row once. Its cells are scaled by the header row's own width rather
    /// than the Table's.
    /// </summary>
    private void BuildReportHeader()
    {
        if (Report_Details == null) return;
        var row = Report_Details.transform.Find("HeaderRow") as RectTransform;
        //already built
        if (row == null || row.Find("c0") != null) return;

        var rowBg = row.GetComponent<Image>();
        // With a header sprite, the sprite is applied and the method returns without adding any
        // label cells.
        if (rowBg != null && reportHeaderSprite != null)
        {
            rowBg.sprite = reportHeaderSprite;
            rowBg.color = Color.white;
            return;
        }
        else if (rowBg != null)
        {
            rowBg.sprite = null;
            rowBg.color = new Color32(110, 110, 110, 255);
        }

        //8 column cells with centred labels
        float s = row.rect.width / 1920f;
        float h = row.rect.height;
        for (int i = 0; i < ReportHeads.Length; i++)
        {
            var go = new GameObject("c" + i, typeof(RectTransform), typeof(Image));
            var rt = (RectTransform)go.transform;
            rt.SetParent(row, false);
            rt.pivot = rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
            // Each cell is inset 1 px horizontally and 2 px vertically, leaving thin gaps of the
            // row colour between cells.
            rt.anchoredPosition = new Vector2(ReportCols[i] * s + 1, -2);
            rt.sizeDelta = new Vector2((ReportCols[i + 1] - ReportCols[i]) * s - 2, h - 4);
            var img = go.GetComponent<Image>();
            img.color = new Color32(184, 184, 184, 255);
            var tmp = new GameObject("t", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            tmp.rectTransform.SetParent(rt, false);
            tmp.rectTransform.anchorMin = Vector2.zero;
            tmp.rectTransform.anchorMax = Vector2.one;
            tmp.rectTransform.offsetMin = tmp.rectTransform.offsetMax = Vector2.zero;
            if (Info_Msg != null) tmp.font = Info_Msg.font;
            tmp.text = ReportHeads[i];
            tmp.fontSize = 26;
            tmp.color = new Color32(51, 51, 51, 255);
            tmp.alignment = TextAlignmentOptions.Center;
            tmp.raycastTarget = false;
        }
    }

    //==================== Parse + formatting
    //round to two decimals for display
    private static string Trim2(string s)
    {
        // Non-numbers and "" come back unchanged. Math.Round rounds halves to even, so "2.125"
        // becomes "2.12", and "5.50" prints as "5.5".
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
            ? Math.Round(d, 2).ToString(CultureInfo.InvariantCulture) : s;
    }

    /// <summary>
    /// Null input or text that is not a JSON object throws. The exception is caught, logged and
    /// turned into null, and callers return on null.
    /// </summary>
    private static JObject Parse(string json)
    {
        try { return JObject.Parse(json); }
        catch (Exception e) { Debug.LogWarning("Info page: bad JSON " + e.Message); return null; }
    }

    /// <summary>
    /// A missing key or a non-array value yields an empty list, never null.
    /// </summary>
    private static List<string> Arr(JObject o, string key)
    {
        var list = new List<string>();
        if (o[key] is JArray a)
            foreach (var t in a) list.Add(Str(t));
        return list;
    }

    /// <summary>
    /// Clearing first keeps the Globe lists from mixing old and new replies.
    /// </summary>
    private static void Fill(List<string> target, JObject o, string key)
    {
        target.Clear();
        target.AddRange(Arr(o, key));
    }
    /// <summary>
    /// JSON null and missing tokens become "". Plain values use the invariant culture, so 12.5
    /// stays "12.5", and objects or arrays come back as JSON text.
    /// </summary>
    private static string Str(JToken t)
    {
        if (t == null || t.Type == JTokenType.Null) return "";
        return t is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : t.ToString();
    }

    /// <summary>
    /// Past the end of the list this returns "", which lets parallel arrays of different lengths
    /// still build every row.
    /// </summary>
    private static string At(List<string> l, int i) => i < l.Count ? l[i] : "";
    private void SetMsg(string s)
    {
        if (Info_Msg != null) Info_Msg.text = s;
    }

    /// <summary>
    /// Both overloads ignore null, so optional prefab references can be left empty.
    /// </summary>
    private static void Show(GameObject go, bool on) { if (go != null) go.SetActive(on); }
    private static void Show(Button b, bool on) { if (b != null) b.gameObject.SetActive(on); }
}
