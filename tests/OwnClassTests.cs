// The rules the fault-prone parts rest on: the scanner (the three ticket desks), the date picker (the agent report)
// and the project's own classes (EventDispatcher, Criptography).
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
    // BarcodeAutoScanner, ticked each frame as the scan controllers do.
    [Fact]
    public void BarcodeAutoScannerBursts()
    {
        Player.Reset();
        var es = Build.Obj("ES").AddComponent<EventSystem>();
        var box = Build.Obj("box").AddComponent<TMP_InputField>(); box.text = "12";
        var button = Build.Obj("button").AddComponent<Button>();
        var scanner = new BarcodeAutoScanner();
        var sent = new List<string>();
        Build.Obj("tick").AddComponent<FrameProbe>().update = () => scanner.Tick(sent.Add);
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

    // DatePicker picks a day up to today; a future day is refused; months wrap over years.
    [Fact]
    public void DatePickerPicksUpToToday()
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

    // EventDispatcher: handlers that unsubscribe during a dispatch; a handler removed by an earlier one is
    // not called; a dispatch calls only the handlers of its shape.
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
        ed.Subscribe(ev, () => { calls.Add("killer"); ed.Unsubscribe(ev, victim); });
        ed.Subscribe(ev, victim);
        ed.Subscribe<string>(ev, s => calls.Add("arg " + s));

        ed.Dispatch(ev);
        Assert.Equal(new[] { "once", "killer" }, calls);   // victim was removed mid-dispatch
        calls.Clear();
        ed.Dispatch(ev);
        Assert.Equal(new[] { "killer" }, calls);
        calls.Clear();
        ed.Dispatch(ev, "x");                            // only the one-argument handler
        Assert.Equal(new[] { "arg x" }, calls);
    }

    // Criptography.Decrypt gives null for what is not an encrypted message (the round trip is WebGLTransport).
    [Fact]
    public void CriptographyRefusesPlainText()
    {
        Assert.Null(Criptography.Decrypt("plain json {}"));
    }
}
