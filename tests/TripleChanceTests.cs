// Triple Chance and the rules they rest on: the host's TripleChance scene against the game server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Pointer = UnityEngine.EventSystems.Pointer;
using Xunit;
using static Host;

// Test side, shared with Spin95LuckyTests: the server's round clock (its statics, moved by reflection), entering a
// game from the lobby, receipts, and texts under an object.
static class GameKit
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
    static Type S => Assembly.Load("GameServer").GetType("Server", true);
    static object Lock => S.GetField("Lock").GetValue(null);
    static object Game(string id) => ((IDictionary)S.GetField("Games").GetValue(null))[id];
    static object F(object o, string n) => o.GetType().GetField(n, All).GetValue(o);
    static void SetF(object o, string n, object v) => o.GetType().GetField(n, All).SetValue(o, v);

    sealed class Restore : IDisposable { public Action Run; public void Dispose() => Run(); }

    /// <summary>Rounds of the real 108 s and the server hour at noon (the timer shows) while it lives; then the
    /// fixture's round length again, no round left longer than that.</summary>
    public static IDisposable RealRounds()
    {
        int rs, hour;
        lock (Lock)
        {
            rs = (int)S.GetField("RoundSeconds").GetValue(null);
            hour = (int)S.GetField("ServerHour").GetValue(null);
            S.GetField("RoundSeconds").SetValue(null, 108);
            S.GetField("ServerHour").SetValue(null, 12);
        }
        return new Restore { Run = () =>
        {
            lock (Lock)
            {
                S.GetField("RoundSeconds").SetValue(null, rs);
                S.GetField("ServerHour").SetValue(null, hour);
                foreach (var id in new[] { "tr", "sp", "lc" })
                    if ((DateTime)F(F(Game(id), "Cur"), "End") > DateTime.Now.AddSeconds(rs)) Left(id, rs);
            }
        } };
    }

    /// <summary>Leaves that many seconds on the game's round; for a multiple of 12 the server sends the timer update at once.</summary>
    public static void Left(string game, double seconds)
    {
        lock (Lock)
        {
            SetF(F(Game(game), "Cur"), "End", DateTime.Now.AddSeconds(seconds - 0.5));
            SetF(Game(game), "LastUpdate", -1);
        }
    }

    static IList Draws(string game) => (IList)F(Game(game), "Draws");

    /// <summary>Ends the game's round now and returns the drawn number and multiplier.</summary>
    public static (int no, int mult) Draw(string game)
    {
        int n;
        lock (Lock) n = Draws(game).Count;
        Left(game, 0.5);
        RunUntil(() => { lock (Lock) return Draws(game).Count > n; }, 3);
        lock (Lock) { var r = Draws(game)[n]; return ((int)F(r, "Result"), (int)F(r, "Mult")); }
    }

    /// <summary>The account's balance at the server, changed elsewhere (another terminal's sale).</summary>
    public static void SetCoins(string user, double value)
    {
        lock (Lock) { var u = ((IDictionary)S.GetField("Users").GetValue(null))[user]; SetF(u, "coins", value); }
    }

    /// <summary>The stakes the server holds for a ticket: S/D/T/N/C, the number, "~", the amount.</summary>
    public static List<string> Stakes(string ack)
    {
        lock (Lock)
        {
            var t = ((IDictionary)S.GetField("ByAck", All).GetValue(null))[ack];
            return ((IList)F(t, "Bets")).Cast<object>().Select(b => $"{F(b, "Kind")}{F(b, "Num")}~{F(b, "Amt")}").ToList();
        }
    }

    /// <summary>The last ten results, oldest first, as the server's history lists them.</summary>
    public static List<int> History(string game)
    {
        lock (Lock) return Draws(game).Cast<object>().Select(r => (int)F(r, "Result")).Reverse().Take(10).Reverse().ToList();
    }

    /// <summary>Logs in, clicks the game's lobby slot and waits for its scene in place of the lobby.</summary>
    public static void Enter(string user, string password, string slot, string scene)
    {
        Login(user, password);
        Click(slot);
        RunUntil(() => Loaded(scene) && !Loaded("Lobby"), 10);
    }

    static string Dir => Path.Combine(Application.persistentDataPath, "receipts");
    public static string[] Receipts() => Directory.Exists(Dir) ? Directory.GetFiles(Dir) : new string[0];

    /// <summary>Waits for one receipt not among those listed before and returns its text.</summary>
    public static string NewReceipt(string[] before)
    {
        RunUntil(() => Receipts().Except(before).Any(), 5);
        var made = Receipts().Except(before).ToList();
        Assert.Single(made);
        return File.ReadAllText(made[0]);
    }

    /// <summary>The value printed after a receipt's label ("Ticket No", "Barcode", "TOTAL").</summary>
    public static string Field(string receipt, string label) =>
        receipt.Split('\n').Select(l => l.TrimEnd('\r')).First(l => l.StartsWith(label + " ")).Substring(label.Length).Trim();

    public static List<string> TextsUnder(string name) =>
        Obj(name).GetComponentsInChildren<TMP_Text>().Where(t => t.isActiveAndEnabled).Select(t => t.text).ToList();

    public static bool Interactable(string name) => Obj(name).GetComponent<Button>().interactable;

    /// <summary>Turns a desk toggle (a button with a Tick child) to the wanted state.</summary>
    public static void Toggle(string name, bool on)
    {
        if (Shown(name + "/Tick") != on) Click(name);
        Assert.Equal(on, Shown(name + "/Tick"));
    }

    /// <summary>Clicks a row of an info page's table by the ticket number it shows.</summary>
    public static void PickRow(string page, string ticket)
    {
        var cell = Obj(page).GetComponentsInChildren<TMP_Text>().First(t => t.name == "c0" && t.text == ticket);
        Assert.True(Pointer.Click(cell.transform.parent.Find("hit").gameObject, PointerEventData.InputButton.Left));
    }

    /// <summary>The desk's print and auto-claim toggles switch the game's flags; leaves printing on, auto-claim off.</summary>
    public static void CheckDeskToggles(string desk, Func<bool> print, Func<bool> autoClaim)
    {
        Toggle(desk + "PrintCheck", false);
        Assert.False(print());
        Toggle(desk + "PrintCheck", true);
        Toggle(desk + "AutoClaimCheck", true);
        Assert.True(autoClaim());
        Toggle(desk + "AutoClaimCheck", false);
    }

    public static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
}

public class TripleChanceTests
{
    const string User = "agent2", Password = "5678";

    static string Status => Text("Header/Status");
    static string Balance => Text("Header/Balance");
    static string Coins => ServerFixture.Coins(User).ToString("F2", CultureInfo.InvariantCulture);

    // Enters Triple Chance and waits for the join reply (the limits it carries).
    static void Enter()
    {
        GameKit.Enter(User, Password, "TripleChanceSlot", "TripleChance");
        RunUntil(() => Text("Header/SingleMax") != "", 5);
    }

    // Enters with betting open (60 s left), printing on.
    static void EnterBetting()
    {
        GameKit.Left("tr", 60);
        Enter();
        RunUntil(() => Status == "Place your Chips", 5);
        GameKit.Toggle("Desk/PrintCheck", true);
    }

    // Stages one chip on every single (one of them wins 9x) and plays it; returns the printed ticket.
    static string PlayAllSingles()
    {
        var before = GameKit.Receipts();
        Click("Chips/10");
        for (int i = 0; i < 10; i++) Click("Singles/Single" + i);
        Click("PlayButton");
        return GameKit.NewReceipt(before);
    }

    // The join reply sets the limits, the history strip and the wheels' pose; timer updates set
    // countdown and phase (betting at 60, waiting at 96), and each is acknowledged.
    [Fact]
    public void Round()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            GameKit.Draw("tr");
            int mark = ServerFixture.Mark;
            EnterBetting();
            Assert.True(ServerFixture.Received(mark, Globe.SessionKey, "add_me_in_triple_timer"));
            Assert.InRange(int.Parse(Text("Header/Timer")), 57, 60);
            Assert.Equal(("10", "500", "500", "500"), (Text("SingleMin"), Text("SingleMax"), Text("DoubleMax"), Text("TripleMax")));
            Assert.True(GameKit.Interactable("PlayButton"));
            Assert.False(Shown("Board/BlockImage"));

            var history = GameKit.History("tr");
            for (int i = 0; i < history.Count; i++)
            {
                Assert.Equal(history[i].ToString("D3"), Text($"History/History{i}/Full"));
                Assert.Equal((history[i] % 10).ToString(), Text($"History/History{i}/Last"));
            }
            int last = history[history.Count - 1];
            Assert.Equal((360 - last % 10 * 36) % 360, Angle("Wheels/Wheel3"));   // where a spin lands the digit
            Assert.Equal((360 - last / 100 * 36) % 360, Angle("Wheels/Wheel1"));

            mark = ServerFixture.Mark;
            GameKit.Left("tr", 96);
            RunUntil(() => Status == "Please wait", 3);
            Assert.Equal("00", Text("Header/Timer"));
            Assert.False(GameKit.Interactable("PlayButton"));
            Assert.True(Shown("Board/BlockImage"));
            RunUntil(() => ServerFixture.Received(mark, Globe.SessionKey, "Triple_Update_Timer_acknow"), 2);
        }
    }

    // Rules: the phase follows the countdown's value. Joining at 96 waits (with the please-wait popup) and shows
    // "00"; 89 opens betting; 10 closes it, takes unsent chips back and locks PLAY.
    [Fact]
    public void Rules_PhaseByTimerValue()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            GameKit.Left("tr", 96);
            Enter();
            Assert.True(Shown("Popups/PleaseWait"));
            RunUntil(() =>
            {
                if (Text("Header/Timer") == "00") Assert.Equal("Please wait", Status);
                return Text("Header/Timer") == "89";
            }, 9);
            Assert.Equal("Place your Chips", Status);
            Assert.True(GameKit.Interactable("PlayButton"));

            string balance = Balance;
            Click("Chips/10");
            Click("Singles/Single4");
            Assert.Equal("10", Text("Single4/Bet"));
            GameKit.Left("tr", 12);
            RunUntil(() => Text("Header/Timer") == "11", 3);
            Assert.Equal("Place your Chips", Status);
            RunUntil(() => Text("Header/Timer") == "10", 3);
            Assert.Equal("No more play", Status);
            Assert.True(Shown("Popups/NoMoreBets"));
            Assert.False(GameKit.Interactable("PlayButton"));
            Assert.Equal(("", "", balance), (Text("Single4/Bet"), Text("Header/TotalBet"), Balance));
        }
    }

    // Chips on a single, a double, a triple and a double row, double-up, remove; PLAY sends the stakes,
    // the accepted ticket is printed and the balance debited; repeat restores the sent set.
    [Fact]
    public void Betting()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            double start = ServerFixture.Coins(User);
            Click("Chips/100");
            Click("Singles/Single3");
            Click("Singles/Single3");
            Click("Chips/10");
            Click("DoubleGrid/07");
            Click("TriplePage5");
            Click("TripleGrid5/507");
            Click("DoubleRow1");
            Assert.Equal(("200", "10", "10", "10"), (Text("Single3/Bet"), Text("DoubleGrid/07/Bet"), Text("TripleGrid5/507/Bet"), Text("DoubleGrid/15/Bet")));
            Assert.Equal("320", Text("Header/TotalBet"));
            Assert.Equal((start - 320).ToString("F2", CultureInfo.InvariantCulture), Balance);
            Click("DoubleUpButton");
            Assert.Equal(("400", "640"), (Text("Single3/Bet"), Text("Header/TotalBet")));
            Click("RemoveButton");
            Click("Singles/Single3");
            Assert.Equal(("", "240"), (Text("Single3/Bet"), Text("Header/TotalBet")));

            var before = GameKit.Receipts();
            Click("PlayButton");
            string receipt = GameKit.NewReceipt(before);
            Assert.True(Shown("Popups/BetAccepted"));
            var stakes = GameKit.Stakes(GameKit.Field(receipt, "Ticket No"));
            Assert.Equal(12, stakes.Count);
            Assert.Contains("D7~20", stakes);
            Assert.Contains("D19~20", stakes);
            Assert.Contains("T507~20", stakes);
            Assert.Contains("TRIPLE CHANCE TIMER", receipt);
            Assert.Contains("DOUBLE", receipt);
            Assert.Matches(@"\n  07 +20\.00", receipt);
            Assert.Matches(@"\n  507 +20\.00", receipt);
            Assert.Equal("240.00", GameKit.Field(receipt, "TOTAL"));
            Assert.StartsWith("tr", GameKit.Field(receipt, "Barcode"));
            Assert.Equal(start - 240, ServerFixture.Coins(User));
            Assert.Equal(Coins, Balance);
            Assert.Equal("", Text("Header/TotalBet"));

            Click("RepeatButton");
            Assert.Equal(("240", "20"), (Text("Header/TotalBet"), Text("DoubleGrid/07/Bet")));
            Click("ClearButton");
            Assert.Equal(("", Coins), (Text("Header/TotalBet"), Balance));
        }
    }

    // Rules: the Windows layout (--windows, the Receiver's _isWindow): the cells show "Play: N" and the win, the bet
    // is accepted and printed, and the next result is revealed.
    [Fact]
    public void Rules_WindowsLayout()
    {
        using (Start(windows: true))
        using (GameKit.RealRounds())
        {
            EnterBetting();
            Click("Chips/10");
            Click("Singles/Single3");
            Click("DoubleRow1");
            Assert.Equal(("Play: 10", "90"), (Text("Single3/Details/Play"), Text("Single3/Details/Payout")));
            Assert.Equal(("Play: 10", "900"), (Text("DoubleGrid/15/Details/Play"), Text("DoubleGrid/15/Details/Payout")));
            var before = GameKit.Receipts();
            Click("PlayButton");
            Assert.Equal("110.00", GameKit.Field(GameKit.NewReceipt(before), "TOTAL"));
            GameKit.Draw("tr");
            RunUntil(() => Shown("Center/DiamondImage"), 12);
        }
    }

    // Rules: stake limits and balance checks on the felt (limit reached, low balance), and the server's own
    // checks: a bet the server's balance no longer covers is rejected, one after its betting time is refused.
    [Fact]
    public void Rules_LimitsAndBalance()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            double coins = ServerFixture.Coins(User);
            Assert.InRange(coins, 1000, 4000);
            Click("Chips/500");
            Click("Singles/Single1");
            Click("Singles/Single1");
            Assert.True(Shown("Popups/LimitReached"));
            Assert.Equal("500", Text("Single1/Bet"));
            int fit = (int)(coins / 500) - 1;
            for (int i = 0; i < fit; i++) Click("Singles/Single" + (i + 2));
            Assert.False(Shown("Popups/LowBalance"));
            Click("Singles/Single9");
            Assert.True(Shown("Popups/LowBalance"));
            Assert.Equal("", Text("Single9/Bet"));
            Click("ClearButton");
            Assert.Equal(Coins, Balance);

            // The account was spent elsewhere meanwhile: the server's balance check rejects the bet.
            Click("Chips/20");
            Click("Singles/Single1");
            try
            {
                GameKit.SetCoins(User, 10);
                Click("PlayButton");
                RunUntil(() => Shown("Desk/ResponseError"), 3);
                Assert.Equal("BET REJECTED", Text("ResponseError/Text"));
                Assert.Equal(10, ServerFixture.Coins(User));
            }
            finally { GameKit.SetCoins(User, coins); }
            Click("CloseError");
            Click("DoubleRandom5");                               // locked after the rejection: a random pick adds nothing
            Assert.Equal("20", Text("Header/TotalBet"));

            // Betting time over at the server (no timer update yet): refused, the felt cleared, balance from the reply.
            // (The rejected bet left the felt locked until the phase changes: a new round's opening.)
            GameKit.Left("tr", 96);
            RunUntil(() => Status == "Please wait", 3);
            GameKit.Left("tr", 60);
            RunUntil(() => Status == "Place your Chips", 3);
            Assert.Equal("20", Text("Single1/Bet"));
            GameKit.Left("tr", 5);
            Click("PlayButton");
            RunUntil(() => Shown("Desk/ScanMsg"), 3);
            Assert.Equal("BET_TIME_REACHED", Text("ScanMsg/Text"));
            Assert.Equal(("", "", Coins), (Text("Single1/Bet"), Text("Header/TotalBet"), Balance));
        }
    }

    // The result spins the wheels to the drawn number, reveals it, marks the winning cell, shows the win
    // and its panel and refreshes the history strip.
    [Fact]
    public void Result()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            PlayAllSingles();
            var (no, _) = GameKit.Draw("tr");
            RunUntil(() => !Shown("Center/CenterNumber"), 2);
            RunUntil(() => Shown("Center/CenterNumber"), 10);
            Assert.Equal(no.ToString("D3"), Text("Center/CenterNumber"));
            Assert.True(Shown("Board/SingleWinMark"));
            Assert.Equal("CellResult", Obj("Singles/Single" + no % 10).GetComponent<Image>().sprite.name);
            Assert.Equal("90.00", Text("Totals/WinAmount"));
            var history = GameKit.History("tr");
            Assert.Equal(no.ToString("D3"), Text($"History/History{history.Count - 1}/Full"));
            Assert.StartsWith("TR_", Text("Header/HandId"));
            RunUntil(() => Shown("Popups/WinPanel"), 3);
            Assert.Equal(" 90", Text("WinPanel/Text"));
        }
    }

    // The ticket desk: scan a printed ticket (F8 panel, then the scanner wedge), reprint prints, claim before
    // the draw, cancel refunds, claim a drawn ticket by ACK No., report, toggles; mistakes get their messages.
    [Fact]
    public void TicketDesk()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            double start = ServerFixture.Coins(User);
            var before = GameKit.Receipts();
            Click("Chips/10");
            Click("Singles/Single5");
            Click("PlayButton");
            string ticket = GameKit.NewReceipt(before);
            string ack = GameKit.Field(ticket, "Ticket No"), barcode = GameKit.Field(ticket, "Barcode");

            Key(KeyCode.F8);
            Assert.True(Shown("Desk/ScanPanel"));
            Type("BarcodeInput", "lc4000000001");
            Click("SendScan");
            Assert.Equal("Barcode Mismatch", Text("ScanMsg/Text"));
            Click("ScanMsgOk");
            Click("ScanButton");
            Type("BarcodeInput", barcode);
            Click("SendScan");
            RunUntil(() => Shown("Desk/TicketPanel"), 3);
            Assert.Equal((ack, "NOT CLAIMED", "0"), (Text("RecAckNo"), Text("RecClaimMsg"), Text("RecWinAmt")));
            Assert.Contains("5~10.0", Text("RecBet"));

            before = GameKit.Receipts();
            Click("ReprintTicket");
            string reprint = GameKit.NewReceipt(before);
            Assert.Contains("*** REPRINT ***", reprint);
            Assert.Equal((ack, barcode), (GameKit.Field(reprint, "Ticket No"), GameKit.Field(reprint, "Barcode")));

            Click("ClaimTicket");
            RunUntil(() => Text("RecClaimMsg") == "Claimed_Time_Not_Come", 3);
            Click("CancelTicket");
            RunUntil(() => Shown("Desk/ScanMsg") && Text("ScanMsg/Text") == "bet_cancelled", 3);
            Assert.Equal(start, ServerFixture.Coins(User));
            Assert.Equal(Coins, Balance);
            Click("ScanMsgOk");
            Click("CloseTicket");

            // The scanner wedge: the ticket's barcode opens it (now cancelled).
            Input.TypeString(barcode + "\r");
            RunUntil(() => Shown("Desk/TicketPanel") && Text("RecClaimMsg") == "Ticket Cancelled", 3);
            Click("CloseTicket");

            // A drawn ticket, claimed by its ACK No.; an empty ACK box and an unknown ACK No. get their messages.
            string won = GameKit.Field(PlayAllSingles(), "Ticket No");
            GameKit.Draw("tr");
            RunUntil(() => Status == "Please wait", 3);
            Click("Desk/ClaimButton");
            Assert.Equal("Pls Give Claim Details", Text("ScanMsg/Text"));
            Type("AckNoInput", "99999999");
            Click("Desk/ClaimButton");
            RunUntil(() => Text("ScanMsg/Text") == "TicketIdWrong", 3);
            Type("AckNoInput", won);
            Click("Desk/ClaimButton");
            RunUntil(() => Shown("Desk/TicketPanel") && Text("RecClaimMsg") == "Successfully_Claim", 3);
            Assert.Equal(("90", start - 10, Coins), (Text("RecWinAmt"), ServerFixture.Coins(User), Balance));
            Click("ClaimTicket");                                 // the ticket shown, not the one scanned before
            RunUntil(() => Text("RecClaimMsg") == "Already_claimed", 3);
            Assert.Equal(won, Text("RecAckNo"));

            Click("ReportButton");
            Type("ReportFrom", GameKit.Today);
            Type("ReportTo", GameKit.Today);
            Click("SendReport");
            RunUntil(() => Shown("Desk/ReportDetails"), 3);
            Assert.StartsWith("Total Play : ", Text("ReportDetails/Text"));

            GameKit.CheckDeskToggles("Desk/", () => Globe.Triple_Print_Check, () => Globe.Triple_Auto_Claim);
        }
    }

    // The info page (gameId tr): unclaimed and history rows, row details / reprint / cancel, results,
    // claim all, the report and its print (only after viewing it).
    [Fact]
    public void InfoPage()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            string ack = GameKit.Field(PlayAllSingles(), "Ticket No");
            Click("InfoButton");
            Assert.True(Shown("InfoPage"));
            RunUntil(() => GameKit.TextsUnder("InfoPage/Table").Contains(ack), 3);

            GameKit.PickRow("InfoPage/Table", ack);
            Click("Details_mc");
            RunUntil(() => Shown("Desk/TicketPanel") && Text("RecAckNo") == ack, 3);
            Assert.False(Shown("TicketPanel/ClaimTicket"));
            Click("CloseTicket");
            var before = GameKit.Receipts();
            Click("InfoReprint_mc");
            Assert.Equal(ack, GameKit.Field(GameKit.NewReceipt(before), "Ticket No"));
            Click("InfoCancel_mc");
            RunUntil(() => Text("ScanMsg/Text") == "bet_cancelled", 3);
            Click("ScanMsgOk");
            Click("GameHistoryTab");
            RunUntil(() => GameKit.TextsUnder("InfoPage/Table").Contains("CANCELLED"), 3);

            // a won ticket, drawn: claim all takes it
            Click("InfoCloseButton");
            RunUntil(() => Status == "Place your Chips", 3);
            PlayAllSingles();
            var (no, _) = GameKit.Draw("tr");
            RunUntil(() => Status == "Please wait", 3);
            double coins = ServerFixture.Coins(User);
            Click("InfoButton");
            Click("AllClaim_mc");
            RunUntil(() => Text("ScanMsg/Text") == "ALL Tickets Claimed Successfully", 3);
            Assert.True(ServerFixture.Coins(User) >= coins + 90);   // with any earlier test's unclaimed win
            Assert.Equal(Coins, Balance);

            Click("ResultTab");
            RunUntil(() => GameKit.TextsUnder("InfoPage/Table").Contains(no.ToString("D3")), 3);

            Click("ReportTab");
            Click("Report_Details/Print_Report");
            Assert.Equal("View the report first", Text("Info_Msg"));
            Click("Report_Details/Report_View");
            RunUntil(() => GameKit.TextsUnder("InfoPage/Table").Contains(GameKit.Today), 3);
            before = GameKit.Receipts();
            Click("Report_Details/Print_Report");
            Assert.Contains("Triple Chance Timer Report", GameKit.NewReceipt(before));
        }
    }

    // Bet mode buttons and chip hover; leave (with its No) to the lobby, back in, and log out.
    [Fact]
    public void ModesLeaveLogout()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            Click("SingleMode");
            Assert.Equal(("ModeOn", "ModeOff"), (Sprite("SingleMode"), Sprite("DoubleMode")));
            Click("DoubleMode");
            Assert.Equal(("ModeOff", "ModeOn"), (Sprite("SingleMode"), Sprite("DoubleMode")));
            Click("DoubleMode");
            Assert.Equal("ModeOff", Sprite("DoubleMode"));
            Click("Chips/10");
            var chip = Obj("Chips/50").transform;
            Assert.True(Pointer.Hover(chip.gameObject, true));
            Assert.True(chip.localScale.x > 1);
            Assert.True(Pointer.Hover(chip.gameObject, false));
            Assert.Equal(1f, chip.localScale.x);

            Click("LeaveButton");
            Click("LeaveNo");
            Assert.False(Shown("LeavePanel"));
            int mark = ServerFixture.Mark;
            Click("LeaveButton");
            Click("LeaveYes");
            RunUntil(() => Loaded("Lobby") && !Loaded("TripleChance") && Shown("Lobby/UserName"), 5);
            Assert.True(ServerFixture.Received(mark, Globe.SessionKey, "leave_me_from_triple_timer"));
            Assert.Equal(Coins, Text("Lobby/Balance"));

            Click("TripleChanceSlot");
            RunUntil(() => Loaded("TripleChance") && Text("Header/SingleMax") != "", 5);
            Click("LogoutButton");
            RunUntil(() => Loaded("MainMenu") && !Loaded("TripleChance") && !ServerFixture.Online(User), 5);
        }
    }

    static int Angle(string name) => (int)Math.Round(Obj(name).transform.eulerAngles.z) % 360;
    static string Sprite(string name) => Obj(name).GetComponent<Image>().sprite.name;
}
