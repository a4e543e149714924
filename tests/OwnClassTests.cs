// The rules the fault-prone jobs rest on: the scanner (jobs 19, 22, 26, 29), the date picker (15, 29) and the
// project's own classes (EventDispatcher 1, DataHandler 9/12, Printer 17/19/25, Criptography 5, MonoBehaviourExtensions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OwnClassTests
{
    // Jobs 19/22/26/29: BarcodeAutoScanner, ticked each frame as the scan controllers do.
    [Fact]
    public void BarcodeScannerRules()
    {
        Player.Reset();
        var es = Kit.Go("ES").AddComponent<EventSystem>();
        var box = Kit.Go("box").AddComponent<TMP_InputField>(); box.text = "12";
        var button = Kit.Go("button").AddComponent<Button>();
        var scanner = new BarcodeAutoScanner();
        var sent = new List<string>();
        Kit.Go("tick").AddComponent<FrameProbe>().update = () => scanner.Tick(sent.Add);
        void Type(string s, float dt = 0.02f) { Input.TypeString(s); Player.Step(dt); }

        es.SetSelectedGameObject(button.gameObject);     // focus on a non-input is dropped
        Player.Step(0.02f);
        Assert.Null(es.currentSelectedGameObject);

        es.SetSelectedGameObject(box.gameObject);        // the wedge types into the focused box...
        Player.Step(0.02f);
        Type("tr00012345\n");                            // ...one burst + Enter: a scan
        Assert.Equal(new[] { "tr00012345" }, sent);
        Assert.Equal("12", box.text);                    // ...and the box gets its text back
        Type("tr00012345\n");                            // the same code within 2 s: a re-scan, ignored
        Assert.Single(sent);
        Player.Step(2.1f);
        Type("tr00012345\n");                            // later: accepted again
        Assert.Equal(2, sent.Count);

        Type("tr1234\n");                                // too short
        Type("xx00012345\n");                            // unknown prefix
        foreach (char c in "lc00012345") Type(c.ToString(), 0.1f);   // a person typing: too slow
        Type("\n");
        Assert.Equal(2, sent.Count);

        Type("sp00099999");                              // no Enter: the burst ends after 0.35 s of quiet
        Player.Step(0.2f);
        Assert.Equal(2, sent.Count);
        Player.Step(0.2f);
        Assert.Equal("sp00099999", sent.Last());
    }

    // Jobs 15/29: DatePicker picks a day up to today; a future day is refused; months wrap over years.
    [Fact]
    public void DatePickerChoice()
    {
        Player.Reset();
        var picker = Kit.Make<DatePicker>("picker");
        var picked = new List<string>();
        picker.OnDatePicked += picked.Add;
        var grid = picker.transform.Find("Grid");
        var month = picker.transform.Find("Month").GetComponent<TextMeshProUGUI>();
        GameObject Cell(DateTime d) => grid.Find($"{d.Year}-{d.Month}-{d.Day}").gameObject;
        void Click(GameObject go) => Assert.True(Pointer.Click(go, PointerEventData.InputButton.Left));
        string Label(DateTime d) => d.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
        var today = DateTime.Now.Date;
        Assert.Equal(Label(today), month.text);

        Click(picker.transform.Find("Next").gameObject);
        var next = today.AddMonths(1);
        Assert.Equal(Label(next), month.text);
        Click(Cell(new DateTime(next.Year, next.Month, 1)));            // future: refused, stays open
        Assert.Equal(new string[] { null }, picked);
        Assert.True(picker.gameObject.activeSelf && picker.SelectedDate == null);

        for (int i = 0; i < 13; i++) Click(picker.transform.Find("Prev").gameObject);   // over a year boundary
        var back = today.AddMonths(-12);
        Assert.Equal(Label(back), month.text);
        Click(Cell(new DateTime(back.Year, back.Month, 1)));
        Assert.Equal(back.ToString("yyyy-MM-01"), picker.SelectedDate);
        Assert.Equal(picker.SelectedDate, picked.Last());
        Assert.False(picker.gameObject.activeSelf);

        picker.gameObject.SetActive(true);
        for (int i = 0; i < 12; i++) Click(picker.transform.Find("Next").gameObject);
        Click(Cell(today));                              // today itself is allowed
        Assert.Equal(today.ToString("yyyy-MM-dd"), picker.SelectedDate);
    }

    // Job 1: EventDispatcher survives handlers that unsubscribe or throw during a dispatch.
    [Fact]
    public void EventDispatcherRobustDispatch()
    {
        Player.Reset();
        var ed = EventDispatcher.Instance;
        string ev = "TEST_" + Guid.NewGuid();
        var calls = new List<string>();
        Action once = null, victim = () => calls.Add("victim");
        once = () => { calls.Add("once"); ed.Unsubscribe(ev, once); };
        ed.Subscribe(ev, once);
        ed.Subscribe(ev, () => { calls.Add("thrower"); throw new InvalidOperationException("boom"); });
        ed.Subscribe(ev, () => { calls.Add("killer"); ed.Unsubscribe(ev, victim); });
        ed.Subscribe(ev, victim);
        ed.Subscribe<string>(ev, s => calls.Add("arg " + s));
        using var log = new Kit.Log(LogType.Exception);

        ed.Dispatch(ev);
        Assert.Equal(new[] { "once", "thrower", "killer" }, calls);   // victim was removed mid-dispatch
        Assert.Contains(log.Lines, l => l.Contains("boom"));
        calls.Clear();
        ed.Dispatch(ev);
        Assert.Equal(new[] { "thrower", "killer" }, calls);
        calls.Clear();
        ed.Dispatch(ev, "x");                            // only the one-argument handler
        Assert.Equal(new[] { "arg x" }, calls);
        ed.Dispatch("NOBODY_" + ev);                     // no handlers: nothing happens
        ed.Dispatch(null);
    }

    // Jobs 9/12: DataHandler keeps the login reply dispatched as USER_DATA and the balance it is given.
    [Fact]
    public void DataHandlerKeepsUserDataAndBalance()
    {
        Player.Reset();
        var dh = Kit.Make<DataHandler>("data");
        Assert.Same(dh, DataHandler.Instance);
        var second = Kit.Make<DataHandler>("data2");      // a later copy removes itself
        int updates = 0;
        Action onUpdate = () => updates++;
        EventDispatcher.Instance.Subscribe("USER_DATA_UPDATED", onUpdate);
        try
        {
            Player.Step(0.02f);
            Assert.True(second == null);
            EventDispatcher.Instance.Dispatch("USER_DATA", "{\"user_name\":\"agent7\",\"coin_balance\":1234.567,\"DRAW_GAMES\":\"DG_tripleTimer~\"}");
            var u = DataHandler.Instance.GetUserDetails();
            Assert.Equal(("agent7", "DG_tripleTimer~"), (u.user_name, u.DRAW_GAMES));
            Assert.Equal(("agent7", 1234.57), (Globe.userName, Globe.userCoins));
            EventDispatcher.Instance.Dispatch("USER_DATA", "not json");   // a broken reply keeps the user
            Assert.Equal("agent7", DataHandler.Instance.GetUserDetails().user_name);
            DataHandler.Instance.SetUserBalance(500.5);
            Assert.Equal((500.5, 500.5), (DataHandler.Instance.GetUserDetails().coin_balance, Globe.userCoins));
            Assert.Equal(2, updates);
        }
        finally { EventDispatcher.Instance.Unsubscribe("USER_DATA_UPDATED", onUpdate); }
    }

    // Jobs 17/19/25: a ticket's lines appear in the printed receipt file.
    [Fact]
    public void PrinterReceiptLines()
    {
        Player.Reset();
        Kit.TempData();
        Globe.userName = "agent7"; Globe.Barcode = "tr00012345";
        var single = new List<Printer.TripleBet> { new Printer.TripleBet(5, 10), null };   // a null entry is skipped
        var dbl = new List<Printer.TripleBet> { new Printer.TripleBet(7, 20.5) };
        var tri = new List<Printer.TripleBet> { new Printer.TripleBet(42, 1) };
        var lines = File.ReadAllLines(Printer.TriplePrint("REPRINT", single, dbl, tri, 31.5, "T-9", "2024-05-01", 9, 5, 7, "10:15"));
        void Has(string[] ls, string pattern) => Assert.Contains(ls, l => System.Text.RegularExpressions.Regex.IsMatch(l, "^" + pattern + "$"));
        Has(lines, @"\s*TRIPLE CHANCE TIMER"); Has(lines, @"\s*\*\*\* REPRINT \*\*\*");
        Has(lines, @"Agent\s+agent7"); Has(lines, @"Ticket No\s+T-9"); Has(lines, @"Barcode\s+tr00012345");
        Has(lines, @"Time\s+09:05:07"); Has(lines, @"Draw Time\s+10:15");
        Has(lines, @"SINGLE"); Has(lines, @"  5\s+10\.00"); Has(lines, @"  07\s+20\.50"); Has(lines, @"  042\s+1\.00");
        Has(lines, @"TOTAL\s+31\.50"); Has(lines, @"\s*\*tr00012345\*");

        Globe.Barcode = null;                            // no barcode yet: no barcode lines
        lines = File.ReadAllLines(Printer.Spin95Print("", new double[] { 0, 10, 0, 5 }, 15, "S-1", "2024-05-01", 23, 59, 0, "11:00", "77"));
        Has(lines, @"\s*SPIN 95 TIMER"); Has(lines, @"Draw No\s+77"); Has(lines, @"1\s+10\.00"); Has(lines, @"3\s+5\.00");
        Has(lines, @"TOTAL\s+15\.00");
        Assert.DoesNotContain(lines, l => l.StartsWith("0 ") || l.StartsWith("2 ") || l.Contains("Barcode") || l.Contains("***"));
    }

    // Job 5: Criptography.Decrypt reads what the server stand-in encrypts; anything else gives null.
    [Fact]
    public void CriptographyDecryptsServerMessages()
    {
        Player.Reset();
        var encrypt = Type.GetType("Server, GameServer", true).GetMethod("Encrypt");
        string msg = "{\"event\":\"user_login_accepted\",\"name\":\"Zoë ₹\"}";
        Assert.Equal(msg, Criptography.Decrypt((string)encrypt.Invoke(null, new object[] { msg })));
        Assert.Equal(msg, Criptography.Decrypt(" " + encrypt.Invoke(null, new object[] { msg }) + "\n"));
        using var log = new Kit.Log(LogType.Warning);
        Assert.Null(Criptography.Decrypt("plain json {}"));   // not Base64
        Assert.Null(Criptography.Decrypt(Convert.ToBase64String(new byte[16])));   // IV only
        Assert.Null(Criptography.Decrypt(Convert.ToBase64String(new byte[40])));   // bad padding
        Assert.Null(Criptography.Decrypt(null));
    }

    // MonoBehaviourExtensions: Wait fires after its delay (or never, when stopped); EndOfFrameCoroutine after LateUpdate.
    [Fact]
    public void MonoBehaviourExtensionsTiming()
    {
        Player.Reset();
        var probe = Kit.Go("probe").AddComponent<FrameProbe>();
        var order = new List<string>();
        probe.Wait(1f, () => order.Add("wait"));
        var stopped = probe.Wait(0.5f, () => order.Add("stopped"));
        probe.StopCoroutine(stopped);
        probe.Wait(0.1f, null);                          // no action: nothing to call
        Player.Step(0.6f);
        Assert.Empty(order);
        Player.Step(0.5f);
        Assert.Equal(new[] { "wait" }, order);

        order.Clear();
        probe.update = () => { probe.update = null; probe.EndOfFrameCoroutine(() => order.Add("end of frame")); };
        probe.late = () => order.Add("late");
        Player.Step(0.02f);
        Assert.Equal(new[] { "late", "end of frame" }, order);
    }
}
