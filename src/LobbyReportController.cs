/*
 * Shows an agent's sales summary for a date range. Two DatePicker objects are created at runtime
 * under cale and write the chosen start and end dates into Globe and the labels. Open resets both
 * dates to today and sends a "report_summary" request. SendReport shows the loading object, and it
 * stays visible until the AGENT_REPORT event delivers the reply, which OnAgentReport parses and
 * lists as six totals.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// report_summary reply: sales / won / purchase / cash balance / margin / net.
[Serializable]
public class AgentReportPayload
{
    public string msg;
    /// <summary>
    /// These fields are filled by JsonUtility, and any field missing from the reply stays 0.
    /// </summary>
    public double bet, won, purchase, cash_balance, profit, net;
}

//Lobby agent date report: picks a start and end date, requests the summary
//and shows the returned totals.
public class LobbyReportController : MonoBehaviour
{
    [Header("Root")]
    [SerializeField] private GameObject ReportPage;
    [SerializeField] private Button Close_Btn;

    [Header("Dates")]
    [SerializeField] private TextMeshProUGUI SDate_txt;   // shows Globe.Start_date
    [SerializeField] private TextMeshProUGUI EDate_txt;   // shows Globe.End_date
    [SerializeField] private Button SDate_Btn;
    [SerializeField] private Button EDate_Btn;

    [Header("Calendars (spawned under this, like InfoPageController.cale)")]
    [SerializeField] private RectTransform cale;
    private DatePicker cal1, cal2;

    [Header("Result")]
    [SerializeField] private Button Refresh_Btn;
    [SerializeField] private TextMeshProUGUI Values_txt;
    [SerializeField] private GameObject Loading_go;

    /// <summary>
    /// The calendars are built and the buttons wired in Awake, before OnEnable subscribes to
    /// replies, and the page starts hidden.
    /// </summary>
    private void Awake()
    {
        BuildCalendars();
        Hook(Close_Btn, Close);
        Hook(SDate_Btn, ShowStartCalendar);
        Hook(EDate_Btn, ShowEndCalendar);
        Hook(Refresh_Btn, SendReport);
        if (ReportPage != null) ReportPage.SetActive(false);
    }

    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe<string>("AGENT_REPORT", OnAgentReport);
    }

    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe<string>("AGENT_REPORT", OnAgentReport);
    }

    // ---- dates -------------------------------------------------------------

    // Two DatePicker blocks parented under `cale` and centred.
    private void BuildCalendars()
    {
        // Without cale no pickers exist, and the date buttons then do nothing because the show and
        // hide calls use null-conditional access.
        if (cale == null) return;
        cal1 = MakePicker("cal1");
        cal2 = MakePicker("cal2");
        // A null date is ignored. Otherwise the chosen date goes into Globe for the next request,
        // the label updates, and both calendars close.
        cal1.OnDatePicked += date => { if (date == null) return; Globe.Start_date = date; if (SDate_txt != null) SDate_txt.text = date; HideCalendars(); };
        cal2.OnDatePicked += date => { if (date == null) return; Globe.End_date = date; if (EDate_txt != null) EDate_txt.text = date; HideCalendars(); };
    }

    private DatePicker MakePicker(string n)
    {
        // The picker is created with its RectTransform and DatePicker components already attached.
        // It is centred on cale and stays inactive until its date button shows it.
        GameObject go = new GameObject(n, typeof(RectTransform), typeof(DatePicker));
        go.transform.SetParent(cale, false);
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition = Vector2.zero;
        go.SetActive(false);
        return go.GetComponent<DatePicker>();
    }

    private static void Hook(Button b, UnityEngine.Events.UnityAction a)
    {
        if (b == null) return;
        // Removing the listener before adding it means a second Hook call on the same button still
        // leaves one listener.
        b.onClick.RemoveListener(a);
        b.onClick.AddListener(a);
    }

    // ---- open / close ------------------------------------------------------

    public void Open()
    {
        if (ReportPage != null) ReportPage.SetActive(true);
        HideCalendars();
        // Both dates become today in yyyy-MM-dd form, so opening the page always reports a single
        // day first.
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Globe.Start_date = today;
        Globe.End_date = today;
        if (SDate_txt != null) SDate_txt.text = today;
        if (EDate_txt != null) EDate_txt.text = today;
        SendReport();
    }

    public void Close()
    {
        HideCalendars();
        if (ReportPage != null) ReportPage.SetActive(false);
    }

    /// <summary>
    /// Only one calendar is visible at a time, so opening one closes the other.
    /// </summary>
    public void ShowStartCalendar() { cal2?.gameObject.SetActive(false); cal1?.gameObject.SetActive(true); }
    public void ShowEndCalendar()   { cal1?.gameObject.SetActive(false); cal2?.gameObject.SetActive(true); }

    private void HideCalendars()
    {
        cal1?.gameObject.SetActive(false);
        cal2?.gameObject.SetActive(false);
    }

    // ---- request / response ------------------------------------------------

    public void SendReport()
    {
        if (Loading_go != null) Loading_go.SetActive(true);
        // The agent id is inserted into the JSON as an unquoted number. The invariant culture
        // keeps the formatting free of local number settings.
        string agentId = Globe.Agent_ID.ToString(CultureInfo.InvariantCulture);
        SendServerMsg.SendMsg(
            "{\"msg\":\"report_summary\",\"session_key\":\"" + Globe.SessionKey +
            "\",\"agent_id\":" + agentId + ",\"game_name\":\"all\",\"start_date\":\"" + Globe.Start_date +
            "\",\"end_date\":\"" + Globe.End_date + "\",\"CONNECTIVITY_DEVICE\":\"" + Globe.Device_Type + "\"}");
    }

    private void OnAgentReport(string json)
    {
        if (Loading_go != null) Loading_go.SetActive(false);
        AgentReportPayload r = JsonUtility.FromJson<AgentReportPayload>(json);
        // A reply that cannot be parsed, or a missing text field, leaves the previous values on
        // screen, although the loading object is already hidden.
        if (r == null || Values_txt == null) return;
        Values_txt.text =
            "Sales: " + Fmt(r.bet) + "\n" +
            "Won: " + Fmt(r.won) + "\n" +
            "Purchase: " + Fmt(r.purchase) + "\n" +
            "Cash Balance: " + Fmt(r.cash_balance) + "\n" +
            "Margin: " + Fmt(r.profit) + "\n" +
            "Net: " + Fmt(r.net);
    }

    /// <summary>
    /// Two fixed decimals in the current culture. For example, 1234.5 gives 1234.50 where the
    /// culture uses a point.
    /// </summary>
    private static string Fmt(double v) { return v.ToString("F2"); }
}
