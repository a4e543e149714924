// Host side: builds the "TripleChance" scene: the objects, components and Inspector fields the
// Triple Chance scripts read (what Unity's scene file would hold). Not part of the game.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

static class TripleChanceScene
{
    /// <summary>
    /// Builds the scene from the top down. The four controllers come first, then the header texts
    /// and sounds, so the later Build helpers can wire buttons and fields straight to those
    /// components.
    /// </summary>
    public static void Build()
    {
        // Every other object in the scene hangs under this root, either directly or through the
        // group objects made below.
        var root = B.Obj("TripleChance").transform;
        var mgrGo = B.Obj("GameManager", root);
        // Most of the manager's Inspector fields are filled further down by Set calls that name
        // the field, spread over this method and the Build helpers.
        var mgr = mgrGo.AddComponent<TripleChance_Manager>();
        var bet = B.Add<TripleChance_BetManager>("BetManager", root);
        var scan = B.Add<TripleChanceScanController>("ScanController", root);
        var info = B.Add<InfoPageController>("InfoController", root);

        // Header: balance, user, totals, timer, status, limits.
        var head = B.Obj("Header", root).transform;
        // This one timer text is shared. The manager gets it here, and BuildWheels gives the same
        // component to each of the three wheels.
        var timer = B.Tmp("Timer", head, "00");
        mgr.Set("timerText", timer).Set("statusUpdateText", B.Tmp("Status", head))
           .Set("handIDText", B.Tmp("HandId", head))
           .Set("placeYourChipsSound", Snd("PlaceChipsSound", head)).Set("NomorPlaySound", Snd("NoMorePlaySound", head))
           .Set("wheelSound", Snd("WheelSound", head)).Set("winningnumberSound", Snd("WinNumberSound", head));
        // These six limit labels are assigned as plain fields, not through the named Set calls
        // around them.
        mgr.SingleBetMinText = B.Tmp("SingleMin", head); mgr.SingleBetMaxText = B.Tmp("SingleMax", head);
        mgr.DoubleBetMinText = B.Tmp("DoubleMin", head); mgr.DoubleBetMaxText = B.Tmp("DoubleMax", head);
        mgr.TripleBetMinText = B.Tmp("TripleMin", head); mgr.TripleBetMaxText = B.Tmp("TripleMax", head);
        // The balance, user name and total-stake labels sit in the header but belong to the bet
        // manager, not the game manager.
        bet.Set("totalAmountText", B.Tmp("Balance", head)).Set("usernameText", B.Tmp("UserName", head))
           .Set("totalBetAmountText", B.Tmp("TotalBet", head))
           .Set("betSound", Snd("BetSound", head)).Set("chipSound", Snd("ChipSound", head))
           .Set("buttonSound", Snd("ButtonSound", head));

        // BuildWheels needs the timer made above. BuildBoard takes the manager, the bet manager
        // and the info controller because its buttons call into all three.
        BuildWheels(root, mgr, timer);
        BuildBoard(root, mgr, bet, info);
        BuildDesk(root, scan);
        B.InfoPage(info, "tr", "GiveTripleResult", "GiveTripleGameDetails", "TripleAutoClaim", root);
    }

    // Three wheels (hundreds, tens, ones), the centre reveal and the history strip.
    static void BuildWheels(Transform root, TripleChance_Manager mgr, TextMeshProUGUI timer)
    {
        var w = B.Obj("Wheels", root).transform;
        // The wheel number 1 to 3 names both the objects ("Wheel2") and the manager field each
        // wheel fills ("spinSingleWheel2").
        for (int n = 1; n <= 3; n++)
        {
            var wheel = B.Add<SpinWheel>("Wheel" + n, w);
            // The digit holder is made with a false third argument, like the other hidden objects,
            // and sits under its own wheel.
            var parent = B.Obj("Wheel" + n + "Numbers", wheel.transform, false);
            var prize = new List<string>(); var nums = new List<GameObject>(); var angles = new List<int>();
            // Each wheel gets ten digits, 0 to 9, with the prize, number and angle lists kept
            // index-aligned. The angle steps back 36 degrees per digit, modulo 360, so digit 0
            // gives 0, digit 1 gives 324 and digit 9 gives 36.
            for (int i = 0; i < 10; i++) { prize.Add(i.ToString()); nums.Add(B.Obj("W" + n + "Digit" + i, parent.transform, false)); angles.Add((360 - i * 36) % 360); }
            wheel.prize = prize; wheel.numbers = nums; wheel.NumberAngle = angles; wheel.numbersParent = parent;
            // There is a single curve, easing in and out from (0,0) to (1,1).
            wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.EaseInOut(0, 0, 1, 1) };
            wheel.wheelStopSound = Snd("Wheel" + n + "StopSound", wheel.transform);
            wheel.Set("timerText", timer);
            mgr.Set("spinSingleWheel" + n, wheel);
        }
        var c = B.Obj("Center", root).transform;
        // Most centre reveal objects start hidden; CenterDummy is made without the false argument.
        mgr.Set("winningNumberBG", B.Obj("WinningNumberBG", c, false)).Set("winningImage", B.Obj("WinningImage", c, false))
           .Set("diamondBG", B.Obj("DiamondBG", c, false)).Set("centerNumberText", B.Tmp("CenterNumber", c))
           .Set("diamondImage", B.Obj("DiamondImage", c, false)).Set("centerDummy", B.Obj("CenterDummy", c)).Set("centerAnim", B.Obj("CenterAnim", c, false));
        // These are three lists of ten hidden objects each, Hundreds0 to Hundreds9, Tens0 to Tens9
        // and Ones0 to Ones9, one list per digit place.
        mgr.Set("firstNumber", Objs("Hundreds", c, 10)).Set("SecondNumber", Objs("Tens", c, 10)).Set("ThirdNumber", Objs("Ones", c, 10));
        // Each colour gets a hidden parent holding ten objects and fills a pair of fields such as
        // wheelRedNumbers and wheelRedNumberParent.
        foreach (var color in new[] { "Red", "Green", "Pink" })
        {
            var p = B.Obj("Wheel" + color + "Numbers", c, false);
            mgr.Set("wheel" + color + "Numbers", Objs("Wheel" + color, p.transform, 10)).Set("wheel" + color + "NumberParent", p);
        }
        var hist = B.Obj("History", root).transform;
        var slots = new List<Transform>();
        // There are ten history slots, each with text children named Full, LastTwo and Last. The
        // manager receives the slot transforms, not the texts.
        for (int i = 0; i < 10; i++)
        {
            var s = B.Obj("History" + i, hist).transform;
            B.Tmp("Full", s); B.Tmp("LastTwo", s); B.Tmp("Last", s);
            slots.Add(s);
        }
        mgr.Set("historyTextList", slots);
    }

    // The betting felt: singles, the double and triple grids (cells made by GridCreate from the prefabs),
    // rows/columns, page tabs, chips, action buttons, totals, popups, mode animation, leave/logout.
    static void BuildBoard(Transform root, TripleChance_Manager mgr, TripleChance_BetManager bet, InfoPageController info)
    {
        var board = B.Obj("Board", root).transform;
        var prefabs = B.Obj("Prefabs", root, false).transform;
        // The even and odd sprites are shared by the grid prefabs and by the buttonNormalSprite1
        // and buttonNormalSprite2 fields.
        Sprite even = B.Sprite("CellEven"), odd = B.Sprite("CellOdd");
        // The double-grid prefabs carry SendButtonNameDouble and the triple-grid prefabs carry
        // SendButtonNameTriple. Each kind has an even and an odd variant, kept under the hidden
        // Prefabs holder.
        bet.Set("gridPrefabBox1", Cell("DoubleCellEven", prefabs, even).AddComponent<SendButtonNameDouble>().gameObject)
           .Set("gridPrefabBox2", Cell("DoubleCellOdd", prefabs, odd).AddComponent<SendButtonNameDouble>().gameObject)
           .Set("tripleGridPrefabBox1", Cell("TripleCellEven", prefabs, even).AddComponent<SendButtonNameTriple>().gameObject)
           .Set("tripleGridPrefabBox2", Cell("TripleCellOdd", prefabs, odd).AddComponent<SendButtonNameTriple>().gameObject)
           .Set("buttonNormalSprite1", even).Set("buttonNormalSprite2", odd)
           .Set("betHighlightSprite", B.Sprite("CellBet")).Set("winningSprite", B.Sprite("CellWin")).Set("redSprite", B.Sprite("CellResult"));

        var singles = B.Obj("Singles", board).transform;
        var singleCells = new List<GameObject>();
        // The ten single cells are built directly, not from the prefabs. Each click calls
        // SingleBetButton with the cell's digit, so "Single4" passes 4.
        for (int i = 0; i < 10; i++)
        {
            var cell = Cell("Single" + i, singles, even);
            cell.GetComponent<Button>().onClick.AddPersistentListener(bet, "SingleBetButton", i);
            singleCells.Add(cell);
        }

        var dgrid = B.Obj("DoubleGrid", board).transform;
        var dRows = new List<TextMeshProUGUI>(); var dCols = new List<TextMeshProUGUI>();
        var tRows = new List<TextMeshProUGUI>(); var tCols = new List<TextMeshProUGUI>();
        // Row buttons pass i * 10 and column buttons pass i, so row 3 sends 30 and column 3 sends
        // 3. The row and column lists hold each button's "Sum" text, not the button itself.
        for (int i = 0; i < 10; i++)
        {
            dRows.Add(B.Tmp("Sum", B.Button("DoubleRow" + i, board, bet, "DoubleBetLeft", i * 10).transform));
            dCols.Add(B.Tmp("Sum", B.Button("DoubleCol" + i, board, bet, "DoubleBetDown", i).transform));
            tRows.Add(B.Tmp("Sum", B.Button("TripleRow" + i, board, bet, "TripleBetRight", i * 10).transform));
            tCols.Add(B.Tmp("Sum", B.Button("TripleCol" + i, board, bet, "TripleBetDown", i).transform));
        }
        var pages = new List<GameObject>(); var pageParents = new List<Transform>(); var tabs = new List<Image>();
        var tripleBets = new List<tripleBetClass>(); var tripleObjs = new List<tripeleBetGameObjectClass>();
        // There are ten triple pages, and only page 0 is made active. Each page has a tab calling
        // TripleIndexSelect with its index and a stake list of 100 zeros, giving 1000 slots over
        // all pages.
        for (int i = 0; i < 10; i++)
        {
            var page = B.Obj("TripleGrid" + i, board, i == 0);
            pages.Add(page); pageParents.Add(page.transform);
            tabs.Add(B.Button("TriplePage" + i, board, bet, "TripleIndexSelect", i).GetComponent<Image>());
            var tb = new tripleBetClass(); tb.tripleBetList.AddRange(new int[100]); tripleBets.Add(tb);
            tripleObjs.Add(new tripeleBetGameObjectClass());
        }
        // doubleGameObjects starts as an empty list and the DoubleGrid parent has no children yet.
        // The stake lists start zeroed: 10 for singles and 100 for doubles. Each tab sprite list
        // holds ten sprites.
        bet.Set("singleGameObjects", singleCells).Set("doubleGameObjects", new List<GameObject>())
           .Set("tripleBetObjects", tripleObjs).Set("doubleBetParent", dgrid).Set("tripleBetParentList", pageParents)
           .Set("tripleBetImages", pages).Set("tripleHightlightList", tabs)
           .Set("tripleHighlightSprite", new List<Sprite>(B.Sprites("TripleTabOn", 10)))
           .Set("tripleNormalSprite", new List<Sprite>(B.Sprites("TripleTabOff", 10)))
           .Set("doubleBetLeftButtons", dRows).Set("doubleBetDownButtons", dCols)
           .Set("tripleBetRightButtons", tRows).Set("tripleBetDownButtons", tCols)
           .Set("singlesBet", new List<int>(new int[10])).Set("doubleBet", new List<int>(new int[100])).Set("tripleBet", tripleBets)
           .Set("BetDetails", new TripleChanceRoot { single_bet_array = new List<SingleBetArray>(),
               double_bet_array = new List<DoubleBetArray>(), triple_bet_array = new List<TripleBetArray>() });

        // Chips: children of the chip panel named by their value, hover look through MouseHoverHighlight.
        var chips = B.Add<RectTransform>("Chips", board);
        // This collects the buttons handed to the manager as buttonsLockedWhenBlocked: six chips,
        // seven action and clear buttons and ten random-pick buttons, 23 in all. The info button
        // is not added.
        var locked = new List<Button>();
        foreach (int v in new[] { 10, 20, 50, 100, 500, 1000 })
        {
            // The chip's object name and its SetCoinValue argument both come from the value, so
            // chip "500" passes 500.
            var chip = B.Button(v.ToString(), chips, bet, "SetCoinValue", v);
            B.Tmp("Value", chip.transform, v.ToString());
            var hover = chip.gameObject.AddComponent<MouseHoverHighlight>();
            var trigger = chip.gameObject.AddComponent<EventTrigger>();
            // Pointer enter and pointer exit call the chip's own hover component, with no
            // argument.
            trigger.triggers.Add(Entry(EventTriggerType.PointerEnter, hover, "MouseEnterCoin"));
            trigger.triggers.Add(Entry(EventTriggerType.PointerExit, hover, "MouseExitCoin"));
            locked.Add(chip);
        }
        bet.Set("chipPanel", chips);

        // Action buttons; the "empty" overlays are the greyed covers the BetManager toggles.
        var play = B.Button("PlayButton", board, bet, "PlayButton");
        var doubleUp = B.Button("DoubleUpButton", board, bet, "DoubleUp");
        var repeat = B.Button("RepeatButton", board, bet, "RepeatBet");
        var clear = B.Button("ClearButton", board, bet, "ClearBet");
        var remove = B.Button("RemoveButton", board, bet, "RemoveBet");
        var infoBtn = B.Button("InfoButton", board, info, "Open");
        locked.AddRange(new[] { play, doubleUp, repeat, clear, remove,
            B.Button("DoubleClearButton", board, bet, "DoubleClearBet"), B.Button("TripleClearButton", board, bet, "TripleClearBet") });
        // Each count adds two buttons, one for doubles and one for triples, and both pass the
        // count. For example, 20 gives DoubleRandom20 and TripleRandom20.
        foreach (int n in new[] { 5, 10, 20, 50, 99 })
        {
            locked.Add(B.Button("DoubleRandom" + n, board, bet, "DoubleRandomNumberClick", n));
            locked.Add(B.Button("TripleRandom" + n, board, bet, "TripleeRandomNumberClick", n));
        }
        // Each Empty overlay is made as a child of the button it covers.
        bet.Set("doubleUpButton", doubleUp.GetComponent<Image>()).Set("repeatButton", repeat.GetComponent<Image>())
           .Set("infoButton", infoBtn.GetComponent<Image>()).Set("clreatButton", clear.GetComponent<Image>())
           .Set("removeButton", remove.GetComponent<Image>())
           .Set("doubleButtonEmptySprite", B.Obj("Empty", doubleUp.transform)).Set("clreatButtonEmptySprite", B.Obj("Empty", clear.transform))
           .Set("removeButtonEmptySprite", B.Obj("Empty", remove.transform));
        // Each of the five names fills two fields. For example, "repeatButton" gives
        // repeatButtonNormlaSprite from the sprite "repeatButtonNormal" and
        // repeatButtonHighLightSprite from "repeatButtonHighLight".
        foreach (var s in new[] { "doubleButton", "repeatButton", "infoButton", "clearButton", "removeButton" })
            bet.Set(s + "NormlaSprite", B.Sprite(s + "Normal")).Set(s + "HighLightSprite", B.Sprite(s + "HighLight"));

        // Per-type stake / win labels, win marks and notices.
        var totals = B.Obj("Totals", board).transform;
        foreach (var t in new[] { "single", "double", "triple" })
        {
            // This capitalises the first letter, so "double" becomes "Double" for the object names
            // and the PlayBackround field, while the text fields keep the lower-case prefix.
            string T = char.ToUpper(t[0]) + t.Substring(1);
            bet.Set(t + "TotalAmountText", B.Tmp(T + "Total", totals)).Set(t + "WinAmountText", B.Tmp(T + "Win", totals))
               .Set(t + "BetWinAmountText", B.Tmp(T + "BetWin", totals))
               .Set(T + "PlayBackround", B.Obj(T + "PlayBackground", totals, false));
        }
        // The three hidden win marks are numbered from triple down: winningNumberAnimation1 is the
        // triple mark and winningNumberAnimation3 the single mark.
        bet.Set("winningAmountText", B.Tmp("WinAmount", totals))
           .Set("winningNumberAnimation1", B.Obj("TripleWinMark", board, false))
           .Set("winningNumberAnimation2", B.Obj("DoubleWinMark", board, false))
           .Set("winningNumberAnimation3", B.Obj("SingleWinMark", board, false));
        var pop = B.Obj("Popups", root).transform;
        // Both notices go to the bet manager and to the game manager below, so both scripts show
        // the same two objects.
        var limit = Note("LimitReached", pop, "Limit Reached", 2); var low = Note("LowBalance", pop, "Low Balance", 2);
        bet.MinBetPannel = Note("MinBet", pop, "", 2);
        // includeInactive is true because the notice is hidden, and a lookup without it would skip
        // the text.
        bet.MinBetText = bet.MinBetPannel.GetComponentInChildren<TextMeshProUGUI>(true);
        bet.Set("limitReachedPanel", limit).Set("lowBalancePanel", low).Set("betAcceptSuccesfully", Note("BetAccepted", pop, "Bet Accepted", 2));

        // Manager's popups, blocker, bonus, win panel, leave / logout.
        var bonus = B.Obj("BonusPanel", pop, false);
        // The win panel stays up for 4 seconds, while the other notices use 2.
        var winPanel = Note("WinPanel", pop, "", 4);
        // The win text is found with includeInactive for the same reason as MinBetText, and the
        // locked list is copied into an array here.
        mgr.Set("limitReachedPanel", limit).Set("lowBalancePanel", low)
           .Set("noMoreBetsPopup", Popup("NoMoreBets", pop, "No More Bets")).Set("pleaseWaitPopup", Popup("PleaseWait", pop, "Please Wait"))
           .Set("BonusPannel", bonus).Set("BonusAmount", B.Tmp("BonusAmount", bonus.transform))
           .Set("coinAnim", B.Obj("CoinAnim", pop, false)).Set("winningPanel", winPanel)
           .Set("winningText", winPanel.GetComponentInChildren<TextMeshProUGUI>(true))
           .Set("buttonsLockedWhenBlocked", locked.ToArray());
        mgr.blockButtonClick = B.Obj("BlockImage", board, false);
        var leave = B.Obj("LeavePanel", root, false);
        B.Tmp("Text", leave.transform, "Leave the game?");
        B.Button("LeaveYes", leave.transform, mgr, "GoToLobby");
        // The No button deactivates the leave panel itself through SetActive(false), without
        // calling any script.
        B.Button("LeaveNo", leave.transform, leave, "SetActive", false);
        mgr.Set("lobbyPanel", leave);
        // The leave and logout buttons sit directly under the root, outside the board and the
        // leave panel.
        B.Button("LeaveButton", root, mgr, "OpenLeavePanel");
        B.Button("LogoutButton", root, mgr, "Logout");

        // Bet mode buttons (TripleAnimControl).
        var anim = B.Add<TripleAnimControl>("BetModes", board);
        // Only the Animator component is added here; no other Animator settings are filled.
        anim.animator = anim.gameObject.AddComponent<Animator>();
        anim.yellowSprite = B.Sprite("ModeOn"); anim.greenSprite = B.Sprite("ModeOff");
        // Each mode button passes its mode name, "Single", "Double" or "Triple", as a string to
        // ActiveAnim, and its Image fills the matching field.
        anim.singleImage = B.Button("SingleMode", anim.transform, anim, "ActiveAnim", "Single").GetComponent<Image>();
        anim.doubleImage = B.Button("DoubleMode", anim.transform, anim, "ActiveAnim", "Double").GetComponent<Image>();
        anim.tripleImage = B.Button("TripleMode", anim.transform, anim, "ActiveAnim", "Triple").GetComponent<Image>();
    }

    // Ticket desk (TripleChanceScanController): scan box, ticket view, messages, report, toggles.
    static void BuildDesk(Transform root, TripleChanceScanController scan)
    {
        var desk = B.Obj("Desk", root).transform;
        B.Button("ScanButton", desk, scan, "OpenScanPanel");
        scan.Set("AckNoInput", Field("AckNoInput", desk));
        B.Button("ClaimButton", desk, scan, "ClaimByAckNo");
        B.Button("ReportButton", desk, scan, "OpenReportSend");
        // Both toggles are built the same way: a button calling the toggle method, a Tick child,
        // and the button's Image stored in Print_Check or AC_Check.
        foreach (var (name, field, method) in new[] { ("PrintCheck", "Print_Check", "TogglePrintCheck"),
                                                      ("AutoClaimCheck", "AC_Check", "ToggleAutoClaim") })
        {
            var toggle = B.Button(name, desk, scan, method);
            B.Obj("Tick", toggle.transform);
            scan.Set(field, toggle.GetComponent<Image>());
        }

        var scanPanel = B.Obj("ScanPanel", desk, false);
        var box = Field("BarcodeInput", scanPanel.transform);
        // Only the barcode box gets BarcodeInputFocus; the acknowledgement box on the desk does
        // not.
        box.gameObject.AddComponent<BarcodeInputFocus>();
        scan.Set("Scan_Detail", scanPanel).Set("BarCodeInput", box).Set("AckNoText", B.Tmp("AckNoText", scanPanel.transform));
        B.Button("SendScan", scanPanel.transform, scan, "SendScan");
        // Claiming is reachable both from the desk and from the scan panel, and both call
        // ClaimByAckNo.
        B.Button("ScanClaim", scanPanel.transform, scan, "ClaimByAckNo");
        B.Button("CloseScan", scanPanel.transform, scan, "CloseScanPanel");

        var ticket = B.Obj("TicketPanel", desk, false).transform;
        var betScroll = B.Add<ScrollRect>("BetScroll", ticket);
        var betText = B.Tmp("RecBet", betScroll.transform);
        // Making the bet text the scroll content lets the ScrollRect move that text itself.
        betScroll.content = betText.rectTransform;
        // The three ticket actions are stored as GameObjects, not as Button components.
        scan.Set("Scan_Rec_Details", ticket.gameObject).Set("RecAckNo", B.Tmp("RecAckNo", ticket)).Set("RecBetText", betText)
            .Set("RecWinAmt", B.Tmp("RecWinAmt", ticket)).Set("RecClaimMsg", B.Tmp("RecClaimMsg", ticket))
            .Set("Claim_mc", B.Button("ClaimTicket", ticket, scan, "SendClaim").gameObject)
            .Set("Cancel_mc", B.Button("CancelTicket", ticket, scan, "SendTicketCancel").gameObject)
            .Set("Reprint_mc", B.Button("ReprintTicket", ticket, scan, "SendReprint").gameObject);
        B.Button("CloseTicket", ticket, scan, "CloseScanRec");

        // The scan message, the response error and the report details all use Popup with empty
        // text. Their texts are found with includeInactive because the panels start hidden.
        var msg = Popup("ScanMsg", desk, "");
        scan.Set("Scan_Msg", msg).Set("Scan_Msg_Text", msg.GetComponentInChildren<TextMeshProUGUI>(true));
        B.Button("ScanMsgOk", msg.transform, scan, "CloseScanMsg");
        var err = Popup("ResponseError", desk, "");
        scan.Set("Response_Error", err).Set("Disc_Msg", err.GetComponentInChildren<TextMeshProUGUI>(true));
        B.Button("CloseError", err.transform, scan, "CloseResponseError");

        // Report: the two date boxes show what is typed in their text components, which the controller reads.
        var report = B.Obj("ReportPanel", desk, false).transform;
        // Field gives each date box a "Text" child that becomes its text component.
        var from = Field("ReportFrom", report); var to = Field("ReportTo", report);
        scan.Set("Report_Send", report.gameObject).Set("SDate_txt", from.textComponent).Set("EDate_txt", to.textComponent);
        B.Button("SendReport", report, scan, "SendReport");
        B.Button("CloseReport", report, scan, "CloseReportSend");
        var det = Popup("ReportDetails", desk, "");
        scan.Set("Report_Det", det).Set("Rep_txt", det.GetComponentInChildren<TextMeshProUGUI>(true));
        B.Button("CloseReportDetails", det.transform, scan, "CloseReportDet");
    }

    // An input box whose typed text shows in its "Text" child.
    static TMP_InputField Field(string name, Transform parent)
    {
        var f = B.Input(name, parent);
        // TMP_InputField draws typed text into its textComponent, so the child text made here is
        // where the input shows.
        f.textComponent = B.Tmp("Text", f.transform);
        return f;
    }

    static AudioSource Snd(string name, Transform parent) => B.Add<AudioSource>(name, parent);

    static List<GameObject> Objs(string prefix, Transform parent, int count)
    {
        var list = new List<GameObject>();
        // Names are the prefix plus an index from 0, so Objs("Tens", c, 10) gives Tens0 to Tens9,
        // all made hidden.
        for (int i = 0; i < count; i++) list.Add(B.Obj(prefix + i, parent, false));
        return list;
    }

    // A hidden panel with one text.
    static GameObject Popup(string name, Transform parent, string text)
    {
        var go = B.Obj(name, parent, false);
        B.Tmp("Text", go.transform, text);
        return go;
    }

    // A hidden notice that hides itself again after the given seconds.
    static GameObject Note(string name, Transform parent, string text, float seconds)
    {
        var go = Popup(name, parent, text);
        go.AddComponent<NotificationManager>().timer = seconds;
        return go;
    }

    // A bet cell: Image + Button + the EventTrigger the Windows layout turns off; child 0 number, child 1 stake
    // caption, child 2 details (No / Play / payout), shown in the Windows layout.
    static GameObject Cell(string name, Transform parent, Sprite sprite)
    {
        var b = B.Button(name, parent);
        b.GetComponent<Image>().sprite = sprite;
        b.gameObject.AddComponent<EventTrigger>();
        // Only single cells get a number. "Single7" minus its six-letter prefix gives "7"; the
        // grid prefabs get an empty number text.
        B.Tmp("Number", b.transform, name.StartsWith("Single") ? name.Substring(6) : "");
        B.Tmp("Bet", b.transform);
        // The Details holder is active only when MainScene.Windows is true.
        var d = B.Obj("Details", b.transform, MainScene.Windows).transform;
        B.Tmp("No", d); B.Tmp("Play", d); B.Tmp("Payout", d);
        return b.gameObject;
    }

    static EventTrigger.Entry Entry(EventTriggerType type, Object target, string method)
    {
        var e = new EventTrigger.Entry { eventID = type };
        // The listener has a null argument, so the target method is called without a value, as the
        // chip hover entries need.
        e.callback.AddPersistentListener(target, method, null);
        return e;
    }
}
