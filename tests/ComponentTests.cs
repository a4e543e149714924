// The components, called directly the way the scenes that use them call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Test-side scene building: objects, Inspector fields (set before Awake), captured log.
static class Kit
{
    // Adds T on a new object with its Inspector fields (name, value pairs) set before Awake runs.
    public static T Make<T>(string name, params object[] fields) where T : Component
    {
        // The object is created inactive (the false argument), so the component does not wake
        // until every field below is in place; SetActive(true) then wakes it with them.
        var c = Build.Add<T>(name, null, false);
        // Fields alternate name and value: an odd count makes fields[i + 1] run past the end, and
        // a name that is not a string fails the cast.
        for (int i = 0; i < fields.Length; i += 2) c.Set((string)fields[i], fields[i + 1]);
        c.gameObject.SetActive(true);
        return c;
    }

    /// <summary>
    /// Each call makes n fresh objects named img0 to img(n-1), so two calls with the same n still
    /// give separate images.
    /// </summary>
    public static Image[] Images(int n) => Enumerable.Range(0, n).Select(i => Build.Obj("img" + i).AddComponent<Image>()).ToArray();

    /// <summary>
    /// One frame per call: code that moves per frame sees n frames, and code that moves per second
    /// sees n * dt seconds.
    /// </summary>
    public static void Steps(int n, float dt) { for (int i = 0; i < n; i++) Player.Step(dt); }

    // Collects log lines of the given types while it lives.
    public sealed class Log : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        readonly LogType[] types;
        /// <summary>
        /// Subscribes to the static Application.logMessageReceived at once, so it has to be
        /// disposed, usually with using, or it keeps collecting in later tests.
        /// </summary>
        public Log(params LogType[] types) { this.types = types; Application.logMessageReceived += On; }
        /// <summary>
        /// An empty types list keeps every log type; only the message is stored, not the stack
        /// trace.
        /// </summary>
        void On(string msg, string stack, LogType type) { if (types.Length == 0 || types.Contains(type)) Lines.Add(msg); }
        public void Dispose() => Application.logMessageReceived -= On;
    }

    public static string TempData()
    {
        // The folder name carries the process id, so separate test processes do not share files;
        // Player.DataFolder is pointed at it before anything writes.
        var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Player.DataFolder = dir;
        return dir;
    }
}

// Runs test code inside frames (Update / LateUpdate), as a scene script would.
public class FrameProbe : MonoBehaviour
{
    /// <summary>
    /// Either action may stay null; ?.Invoke then does nothing that frame.
    /// </summary>
    public Action update, late;
    void Update() => update?.Invoke();
    void LateUpdate() => late?.Invoke();
}

public class ComponentTests
{
    // Channels raise to their subscribers; listeners reload their channel from Resources/Events and relay.
    [Fact]
    public void EventChannelsAndListeners()
    {
        Player.Reset();
        var v = ScriptableObject.CreateInstance<VoidEventChannelSO>();
        v.RaiseEvent();                                  // no subscribers: nothing happens
        int calls = 0;
        v.OnEventRaised += () => calls++;
        v.OnEventRaised += () => calls += 10;
        // 11 means each subscriber ran exactly once: 1 from the first and 10 from the second.
        v.RaiseEvent();
        Assert.Equal(11, calls);

        // The Inspector holds a copy named "Names"; the listener must use the asset in Resources/Events.
        var strAsset = ScriptableObject.CreateInstance<StringEventChannelSO>(); strAsset.name = "Names";
        // Same name, different object: only identity tells the Inspector copy from the registered
        // asset.
        var strCopy = ScriptableObject.CreateInstance<StringEventChannelSO>(); strCopy.name = "Names";
        Resources.Register("Events/Names", strAsset);
        var got = new List<string>();
        // A fresh StringEvent gives the listener an event to invoke and gives AddListener below
        // something to attach to.
        var sl = Kit.Make<StringEventListener>("strListener", "_channel", strCopy, "OnEventRaised", new StringEvent());
        sl.OnEventRaised.AddListener(got.Add);
        strAsset.RaiseEvent("alice");
        // The listener must not be subscribed to the copy, so "ignored" never arrives.
        strCopy.RaiseEvent("ignored");
        // Disabling has to unsubscribe and re-enabling has to subscribe again: "while disabled" is
        // dropped, and "bob" arrives.
        sl.gameObject.SetActive(false);
        strAsset.RaiseEvent("while disabled");
        sl.gameObject.SetActive(true);
        strAsset.RaiseEvent("bob");
        Assert.Equal(new[] { "alice", "bob" }, got);

        // The same checks for the int channel: of 7 on the asset and 8 on the copy, only 7 may
        // arrive.
        var intAsset = ScriptableObject.CreateInstance<IntEventChannelSO>(); intAsset.name = "Coins";
        var intCopy = ScriptableObject.CreateInstance<IntEventChannelSO>(); intCopy.name = "Coins";
        Resources.Register("Events/Coins", intAsset);
        var ints = new List<int>();
        var il = Kit.Make<IntEventListener>("intListener", "_channel", intCopy, "OnEventRaised", new IntEvent());
        il.OnEventRaised.AddListener(ints.Add);
        intAsset.RaiseEvent(7);
        intCopy.RaiseEvent(8);
        Assert.Equal(new[] { 7 }, ints);

        // A channel missing from Resources/Events: an error, and the listener stays quiet.
        var lost = ScriptableObject.CreateInstance<IntEventChannelSO>(); lost.name = "Missing";
        // The log opens before the listener is made, so an error raised while it wakes is caught.
        using var log = new Kit.Log(LogType.Error);
        var ml = Kit.Make<IntEventListener>("missing", "_channel", lost, "OnEventRaised", new IntEvent());
        // Disabling a listener that found no channel must not throw; an exception here fails the
        // test.
        ml.gameObject.SetActive(false);
        Assert.Contains(log.Lines, l => l.Contains("'Missing' not found in Resources/Events"));
    }

    // HighlightNumbers (every highlight/normal pair, OverAllNormal) and HoverTesting.
    [Fact]
    public void HighlightNumbersAndHover()
    {
        Player.Reset();
        // Normal is white with alpha 0 and highlighted is opaque white; a cell's state is checked
        // by both sprite and colour.
        Color off = new Color(1, 1, 1, 0), on = Color.white;
        // 37 number cells (indices 0 to 36), 18 green, 18 red and 3 misc.
        Image[] nums = Kit.Images(37), green = Kit.Images(18), red = Kit.Images(18), misc = Kit.Images(3);
        // The asserts need every Build.Sprites call to give separate sprites, so that a cell's
        // highlight and normal sprite differ by identity even though their names match.
        Sprite[] norm = Build.Sprites("s", 37), hi = Build.Sprites("s", 37), gN = Build.Sprites("s", 18), gH = Build.Sprites("s", 18),
                 rN = Build.Sprites("s", 18), rH = Build.Sprites("s", 18), mN = Build.Sprites("s", 3), mH = Build.Sprites("s", 3);
        var h = Kit.Make<HighlightNumbers>("table", "Numbers", nums, "normals", norm, "highlights", hi,
            "miscHighlight", mH, "miscNormal", mN, "miscBet", misc, "alphaZero", off, "alphaOne", on,
            "greenNumbers", green, "greennormals", gN, "greenhighlights", gH,
            "redNumbers", red, "rednormals", rN, "redhighlights", rH);

        void Pair(string what, Action high, Action normal, Image[] imgs, Sprite[] hs, Sprite[] ns, IEnumerable<int> idx)
        {
            // Every group is reset first, so each pair starts from the same state whatever the
            // previous pair left lit.
            h.OverAllNormal(); h.GreenNormal(); h.RedNormal();
            var set = idx.ToList();
            high();
            // Every cell is checked, so a cell outside idx that lights up fails just as a missing
            // one does.
            for (int i = 0; i < imgs.Length; i++)
            {
                bool lit = set.Contains(i);
                Assert.True(lit == (imgs[i].sprite == hs[i]) && imgs[i].color == (lit ? on : off), what + " highlight, cell " + i);
            }
            // After normal(), only the cells that were lit are checked for being back on their
            // normal sprite and transparent.
            normal();
            foreach (int i in set) Assert.True(imgs[i].sprite == ns[i] && imgs[i].color == off, what + " normal, cell " + i);
        }
        // Column of 1: cells 1, 4, 7 ... 34, twelve numbers in steps of 3.
        Pair("2to1", () => h.TwotoOneHighlight(1), () => h.TwotoOneNormal(1), nums, hi, norm, Enumerable.Range(0, 12).Select(i => 1 + 3 * i));
        // Range(13, 12) is 13 to 24, the second dozen.
        Pair("12s", () => h.FirstSecondThrid_12Highlight(13), () => h.FirstSecondThrid_12Normal(13), nums, hi, norm, Enumerable.Range(13, 12));
        // Range(19, 18) is 19 to 36.
        Pair("19-36", () => h.NineteenToThirtySixHighlight(19), () => h.NineteenToThirtySixNormal(19), nums, hi, norm, Enumerable.Range(19, 18));
        // Evens 2, 4 ... 36; zero is not among them.
        Pair("even", () => h.OddOrEvenHighlight(2), () => h.OddOrEvenNormal(2), nums, hi, norm, Enumerable.Range(0, 18).Select(i => 2 + 2 * i));
        Pair("number", () => h.NumberHighlight(0), () => h.NumberNormal(0), nums, hi, norm, new[] { 0 });
        Pair("misc", () => h.MiscHighlight(1), () => h.MiscNormal(1), misc, mH, mN, new[] { 1 });
        // Green and red take no argument and light their whole group of 18.
        Pair("green", h.GreenHighlight, h.GreenNormal, green, gH, gN, Enumerable.Range(0, 18));
        Pair("red", h.RedHighlight, h.RedNormal, red, rH, rN, Enumerable.Range(0, 18));
        // One number cell and one misc cell are left lit, so OverAllNormal has something to
        // restore in both groups.
        h.NumberHighlight(5); h.MiscHighlight(2);
        h.OverAllNormal();
        Assert.True(nums.Select((img, i) => img.sprite == norm[i] && img.color == off).All(x => x));
        Assert.True(misc[2].sprite == mN[2] && misc[2].color == off);

        // HoverTesting gets only the number cells and their two sprite sets and is checked on a
        // single cell.
        var hover = Kit.Make<HoverTesting>("hover", "Numbers", nums, "highlights", hi, "normals", norm, "alphaZero", off, "alphaOne", on);
        hover.NumberHighlight(4);
        Assert.True(nums[4].sprite == hi[4] && nums[4].color == on);
        hover.NumberNormal(4);
        Assert.True(nums[4].sprite == norm[4] && nums[4].color == off);
    }

    // WinAmountBox.AmountCounter counts up over frames with the count sound, then the end sound and trigger.
    [Fact]
    public void WinAmountCountsUp()
    {
        Player.Reset();
        // The box starts inactive, so the next assertion shows that AmountCounter turned it on.
        var box = Build.Obj("box", null, false);
        var anim = Build.Obj("anim").AddComponent<Animator>();
        var w = Kit.Make<WinAmountBox>("win", "WinAmountText", Build.Obj("t").AddComponent<Text>(), "AmountBox", box,
            "WinAmountAnimation", anim, "AmountCount", Build.Obj("c").AddComponent<AudioSource>(), "AmountEnd", Build.Obj("e").AddComponent<AudioSource>());
        w.AmountCounter(250);                            // 21..500 counts for 1 s
        // The count sound has to be playing and looping while the number climbs.
        Assert.True(box.activeSelf && w.AmountCount.isPlaying && w.AmountCount.loop);
        // Halfway through the 1 s count, the shown number has to be between 1 and 249, and the end
        // sound not yet playing.
        Player.Step(0.5f);
        int mid = int.Parse(w.WinAmountText.text);
        Assert.InRange(mid, 1, 249);
        Assert.False(w.AmountEnd.isPlaying);
        // 0.5 + 0.6 = 1.1 s is past the 1 s count, so the whole amount shows as 250 with no
        // decimals, and the end sound and winRun take over.
        Player.Step(0.6f);
        Assert.Equal("250", w.WinAmountText.text);
        Assert.True(!w.AmountCount.isPlaying && w.AmountEnd.isPlaying && anim.GetBool("winRun"));

        // The end sound and trigger are cleared, so the second count's checks cannot pass on what
        // the first one left behind.
        w.AmountEnd.Stop(); anim.ResetTrigger("winRun");
        w.AmountCounter(325.32);                         // a fraction: two decimals, 2 s
        // One second into the 2 s count, the text is not yet the target but already has two
        // decimals; at 2.1 s in total it reads 325.32 exactly.
        Player.Step(1f);
        Assert.NotEqual("325.32", w.WinAmountText.text);
        Assert.Matches(@"^\d+\.\d\d$", w.WinAmountText.text);
        Player.Step(1.1f);
        Assert.Equal("325.32", w.WinAmountText.text);
        Assert.True(w.AmountEnd.isPlaying && anim.GetBool("winRun"));
    }

    // SpinWheel.RotateWheel spins five turns to the result's slot and shows its number; AngleSet snaps.
    [Fact]
    public void SpinWheelRotateAndAngleSet()
    {
        Player.Reset();
        // The ten number objects start inactive; after the spin only the result's one should be
        // on.
        var numbers = Enumerable.Range(0, 10).Select(i => Build.Obj("n" + i, null, false)).ToList();
        var parent = Build.Obj("numbers", null, false);
        // The timer starts at "15", so reading "00" later shows that the spin wrote it.
        var timer = Build.Obj("timer").AddComponent<TextMeshProUGUI>(); timer.text = "15";
        // NumberAngle holds 5, 41, 77 ... (i * 36 + 5); AngleSet uses it, as the 77 for "2" below
        // shows.
        var wheel = Kit.Make<SpinWheel>("wheel", "prize", Enumerable.Range(0, 10).Select(i => i.ToString()).ToList(),
            "animationCurves", new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1) },
            "numbersParent", parent, "numbers", numbers, "wheelStopSound", Build.Obj("snd").AddComponent<AudioSource>(),
            "NumberAngle", Enumerable.Range(0, 10).Select(i => i * 36 + 5).ToList(), "timerText", timer);
        // With 1f, 0.4 s is still mid-spin and 1.6 s in total is enough to finish, as the asserts
        // below require.
        wheel.RotateWheel("3", 0, 1f);
        Player.Step(0.4f);
        Assert.Equal("00", timer.text);
        // The numbers parent is hidden while the wheel turns.
        Assert.False(parent.activeSelf);
        Kit.Steps(3, 0.4f);
        // Worked: 5 * 360 - 3 * 36 = 1692, and 1692 - 4 * 360 = 252, the value eulerAngles
        // reports; the +5 of NumberAngle is not part of it.
        Assert.Equal(252f, wheel.transform.eulerAngles.z, 2);   // 5 turns - slot 3 * 36 degrees
        // Only the result's number is shown: 3 is on and 2 stays off.
        Assert.True(numbers[3].activeSelf && parent.activeSelf && wheel.wheelStopSound.isPlaying);
        Assert.False(numbers[2].activeSelf);

        // AngleSet snaps straight to NumberAngle[2] = 2 * 36 + 5 = 77, with no spin.
        wheel.AngleSet("2");
        Assert.Equal(77f, wheel.transform.eulerAngles.z, 2);
        wheel.AngleSet("x");                             // not a number / out of range: stays
        wheel.AngleSet("12");
        Assert.Equal(77f, wheel.transform.eulerAngles.z, 2);
    }

    // BallRotate turns 2 degrees a frame and pulls the ball in over 3 s; Square.OnCurrentDrag follows the mouse.
    [Fact]
    public void BallRotateAndSquareDrag()
    {
        Player.Reset();
        // timer is static, so it keeps its value from any earlier test in the same process unless
        // it is cleared here.
        BallRotate.timer = 0;
        var ball = Build.Obj("ball");
        var br = Kit.Make<BallRotate>("rotator", "childBall", ball);
        // One 1.5 s frame adds 2 degrees, so the turn is per frame, not per second.
        Player.Step(1.5f);
        Assert.Equal(2f, br.transform.eulerAngles.z, 2);
        Assert.Equal(11.18f, ball.transform.localPosition.y, 2);
        // A 3 s frame again adds only 2 degrees, reaching 4.
        Player.Step(3f);
        Assert.Equal(4f, br.transform.eulerAngles.z, 2);
        Assert.Equal(9.54f, ball.transform.localPosition.y, 2);

        var sq = Kit.Make<Square>("square");
        Input.mousePosition = new Vector3(120, 340, 0);
        sq.OnCurrentDrag();
        Assert.Equal(new Vector3(120, 340, 0), sq.transform.position);
    }

    // DiceRoll.DiceRollStart checks the three inputs, then each die animates (Play), moves (MoveNext) and stops on the typed face.
    [Fact]
    public void DiceRollAndSpriteAnimation()
    {
        Player.Reset();
        // Three animation frames and six faces; faces[k] is the face for the typed number k + 1.
        var frames = Build.Sprites("s", 3); var faces = Build.Sprites("s", 6);
        var p0 = Build.Obj("p0").transform; p0.position = new Vector3(100, 0, 0);
        var p1 = Build.Obj("p1").transform; p1.position = new Vector3(100, 50, 0);
        var img = Build.Obj("die").AddComponent<Image>();
        // At 20 fps each animation frame lasts 0.05 s; the die travels to p0 and then to p1.
        var die = Kit.Make<SptiteChangeAnimation>("anim", "targetImage", img, "frames", frames, "fps", 20f,
            "Straightpoints", new[] { p0, p1 }, "moveSpeed", 0.5f, "FinalFaceSprite", faces);
        // Each call makes its own input field holding s.
        TMP_InputField In(string s) { var f = Build.Obj("in").AddComponent<TMP_InputField>(); f.text = s; return f; }
        var msg = Build.Obj("msg").AddComponent<TextMeshProUGUI>();
        // Only one die is wired, so only Dice1Number ("2") decides a face; the other two inputs
        // are only validated.
        var roll = Kit.Make<DiceRoll>("roll", "Dice", new[] { die }, "Dice1Number", In("2"), "Dice2Number", In(""),
            "Dice3Number", In("5"), "Msg", msg);

        // Dice2Number is empty, so the missing-input message comes first.
        roll.DiceRollStart();
        Assert.Equal("Required Three Dice Number", msg.text);
        // Both an out-of-range 7 and a non-number x give the range message.
        foreach (var typed in new[] { "7", "x" })
        {
            roll.Dice2Number.text = typed;
            roll.DiceRollStart();
            Assert.Equal("Your Input Only 1 to 6", msg.text);
        }
        // 0.3 s passes after the rejected calls, so any animation they had started would show on
        // the image.
        Player.Step(0.3f);
        Assert.Null(img.sprite);                         // nothing started

        roll.Dice2Number.text = "3";
        roll.DiceRollStart();
        // At 0.25 s the die shows one of the animation frames and is partway to p0, strictly
        // between x = 0 and x = 100.
        Player.Step(0.25f);
        Assert.Contains(img.sprite, frames);
        Assert.InRange(img.transform.position.x, 1f, 99f);
        // At 0.55 s it sits exactly on p0.
        Player.Step(0.3f);
        Assert.Equal(new Vector3(100, 0, 0), img.transform.position);
        // At 1.15 s it sits on p1 and has switched to the final face.
        Player.Step(0.6f);
        Assert.Equal(new Vector3(100, 50, 0), img.transform.position);
        Assert.Same(faces[1], img.sprite);               // the first die stops on the typed 2
        Player.Step(0.5f);                               // stopped: the face stays
        Assert.Same(faces[1], img.sprite);
    }

    // ChangeObject swaps two objects in place; NotificationManager and Spin95_AutoHide hide after their delay.
    [Fact]
    public void ChangeObjectAndAutoHide()
    {
        Player.Reset();
        // a starts shown at (10, 20), and b starts hidden.
        var a = Build.Obj("a"); a.transform.position = new Vector3(10, 20, 0);
        var b = Build.Obj("b", null, false);
        var ch = Kit.Make<ChangeObject>("swap", "obj", a, "obj1", b);
        // ChangeObjetct hides a, shows b and moves b onto a's position.
        ch.ChangeObjetct();
        Assert.True(!a.activeSelf && b.activeSelf && b.transform.position == new Vector3(10, 20, 0));
        // b is moved first, so the reverse swap can be seen to copy b's new position (5, 5) onto
        // a.
        b.transform.position = new Vector3(5, 5, 0);
        ch.ChangeObjetct1();
        Assert.True(a.activeSelf && !b.activeSelf && a.transform.position == new Vector3(5, 5, 0));

        var note = Kit.Make<NotificationManager>("note", "timer", 1.5f);
        var spin = Kit.Make<Spin95_AutoHide>("badge");   // default 2 s
        // Worked: at 1 s both are shown; at 1.6 s the 1.5 s note is gone but the 2 s badge is not;
        // at 2.1 s the badge is gone too.
        Player.Step(1f);
        Assert.True(note.gameObject.activeSelf && spin.gameObject.activeSelf);
        Player.Step(0.6f);
        Assert.False(note.gameObject.activeSelf);
        Assert.True(spin.gameObject.activeSelf);
        Player.Step(0.5f);
        Assert.False(spin.gameObject.activeSelf);
        note.gameObject.SetActive(true);                 // each showing hides again
        // The delay counts from the new showing: still shown 1 s after re-enabling and hidden at
        // 1.6 s.
        Player.Step(1f);
        Assert.True(note.gameObject.activeSelf);
        Player.Step(0.6f);
        Assert.False(note.gameObject.activeSelf);
    }

    // UIButtonThreshold, EventSystemAutoKiller, BarcodeInputFocus.
    [Fact]
    public void ButtonThresholdEventSystemKillerAndInputFocus()
    {
        Player.Reset();
        Image[] buttons = Kit.Images(2), group = Kit.Images(1);
        // After one frame, every image in both arrays has 0.5 as its alpha hit-test threshold.
        Kit.Make<UIButtonThreshold>("thr", "buttons", buttons, "groupBetButtons", group);
        Player.Step(0.02f);
        Assert.All(buttons.Concat(group), i => Assert.Equal(0.5f, i.alphaHitTestMinimumThreshold));

        // Two objects each get an EventSystem and a killer; after a frame the second object is
        // destroyed, which Unity-style == reports as null, and the first stays current.
        var es1 = Build.Obj("ES1"); var sys1 = es1.AddComponent<EventSystem>(); es1.AddComponent<EventSystemAutoKiller>();
        var es2 = Build.Obj("ES2"); es2.AddComponent<EventSystem>(); es2.AddComponent<EventSystemAutoKiller>();
        Player.Step(0.02f);
        Assert.True(es2 == null && es1 != null);
        Assert.Same(sys1, EventSystem.current);

        // The object starts inactive, so Focus must not select it yet.
        var go = Build.Obj("barcode", null, false);
        var field = go.AddComponent<TMP_InputField>(); field.text = "tr12";
        var focus = go.AddComponent<BarcodeInputFocus>();
        focus.Focus();                                   // inactive: nothing
        // Once the object is active, one frame is enough to select it and focus its field.
        go.SetActive(true);
        Player.Step(0.02f);
        Assert.Same(go, EventSystem.current.currentSelectedGameObject);
        Assert.True(field.isFocused);
        Input.TypeString("34");                          // caret at the end: typing appends
        // The typed "34" lands after "tr12" instead of replacing it, even though the field already
        // had text when it was focused.
        Player.Step(0.02f);
        Assert.Equal("tr1234", field.text);
        // Deselecting, then disabling and enabling the object, has to bring focus back within a
        // frame.
        EventSystem.current.SetSelectedGameObject(null);
        go.SetActive(false); go.SetActive(true);
        Player.Step(0.02f);
        Assert.True(field.isFocused);
    }

    // MultiKeyDictionary, example (log lines each frame), arraypush.imageRead.
    // (BarcodeAutoScanner and DatePicker: OwnClassTests, with their rules.)
    [Fact]
    public void DictionaryExampleAndImageRead()
    {
        Player.Reset();
        var d = new MultiKeyDictionary<string, int, double>();
        // Indexing with one key gives an inner dictionary that takes a value at once; no entry for
        // "tr" was added first.
        d["tr"][5] = 2.5;
        Assert.True(d.ContainsKey("tr", 5) && d["tr"][5] == 2.5);
        // Two keys with an unknown first key give false rather than throwing.
        Assert.False(d.ContainsKey("sp", 5));
        Assert.False(d.ContainsKey("sp"));               // the two-key check adds nothing

        var dir = Kit.TempData();
        var file = Path.Combine(Application.dataPath, "LogTrace.text");
        // The trace file is deleted first, so the counts below see only these three frames.
        File.Delete(file);
        Build.Obj("ex").AddComponent<example>();
        // One frame each: three lines ending in ]welcome and three lines equal to shsh.
        Kit.Steps(3, 0.02f);
        var lines = File.ReadAllLines(file);
        Assert.Equal(3, lines.Count(l => l.EndsWith("]welcome")));
        Assert.Equal(3, lines.Count(l => l == "shsh"));

        var img = Build.Obj("icon").AddComponent<Image>();
        var ap = Kit.Make<arraypush>("ap", "uiImage", img);
        using (var log = new Kit.Log(LogType.Error))
        {
            // Nothing is registered under the icon path yet, so imageRead logs the error and
            // leaves the sprite null.
            ap.imageRead();
            Assert.Null(img.sprite);
            Assert.Contains("Image not found!", log.Lines);
        }
        var bonus = Build.Sprite("bonus");
        // Registering a sprite under that Resources path is enough for the next imageRead to show
        // it.
        Resources.Register("ICON/_0000_BONUS-copy-3", bonus);
        ap.imageRead();
        Assert.Same(bonus, img.sprite);
    }
}
