// Lucky Card and Spin 95, and the claim replies: the host's scenes against the game server stand-in.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Host;

public class Spin95LuckyTests
{
    // ---------------- Lucky Card: agent1, who holds the seeded tickets lc4000000001-05 ----------------
    const string LuckyUser = "agent1";

    static void EnterLucky()
    {
        GameKit.Enter(LuckyUser, "1234", "LuckyCardSlot", "Lucky_Card");
    }

    static string Message => Text("Scan_Msg/Scan_Msg_Text");

    // Types into a desk box and presses a desk button; waits for the message the reply shows.
    static void Ask(string box, string value, string button, string expected)
    {
        if (Shown("Scan_Msg")) Click("ScanMsgOkButton");
        if (box != null) Type(box, value);
        Click(button);
        RunUntil(() => Shown("Scan_Msg") && Message == expected, 3);
    }

    // The desk: F8 scan of a ticket shows its cards, reprint prints, a drawn ticket can't be cancelled,
    // claim updates the coins, report, toggles.
    [Fact]
    public void Lucky_TicketDesk()
    {
        using (Start())
        {
            EnterLucky();
            GameKit.Draw("lc");   // the seeded lc4000000005 is in the first round: drawn now, if not before
            GameKit.Toggle("PrintCheck", true);
            Key(KeyCode.F8);
            Assert.True(Shown("Scan_Detail"));
            Type("BarCodeInput", "lc4000000005");
            Click("ScanOkButton");
            RunUntil(() => Shown("Scan_Rec_Details"), 3);
            Assert.Equal(("40000005", "NOT CLAIMED"), (Text("RecAckNo"), Text("RecClaimMsg")));
            Assert.Equal(new[] { "10.0", "10.0" }, GameKit.TextsUnder("scont"));
            Assert.Equal(4, Obj("scont").GetComponentsInChildren<Image>().Length);   // rank + suit of each card
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(325, 0) },   // the skipped 0.0 slots take no place in the row
                Enumerable.Range(0, 2).Select(i => ((RectTransform)Obj("scont").transform.GetChild(i)).anchoredPosition));

            var before = GameKit.Receipts();
            Click("Reprint_mc");
            string reprint = GameKit.NewReceipt(before);
            Assert.Contains("LUCKY CARD TIMER", reprint);
            Assert.Contains("*** REPRINT ***", reprint);
            Assert.Equal(("40000005", "lc4000000005", "20.00"), (GameKit.Field(reprint, "Ticket No"), GameKit.Field(reprint, "Barcode"), GameKit.Field(reprint, "TOTAL")));
            Assert.Equal("10.00", GameKit.Field(reprint, "Jack Club"));
            Assert.Equal("10.00", GameKit.Field(reprint, "Queen Club"));

            Ask(null, null, "Cancel_mc", "game_time_over");
            Ask(null, null, "Claim_mc", "Successfully Claimed");
            Assert.Equal(ServerFixture.Coins(LuckyUser), Globe.userCoins);

            Click("ReportButton");
            Assert.True(Shown("Report_Send"));
            Type("ReportStartDate", GameKit.Today);
            Type("ReportEndDate", GameKit.Today);
            Click("ReportSendButton");
            RunUntil(() => Shown("Report_Det"), 3);
            Assert.StartsWith("Total Play : ", Text("Rep_txt"));
            Click("ReportDetCloseButton");

            GameKit.CheckDeskToggles("", () => Globe.Lucky_Print_Check, () => Globe.Lucky_Auto_Claim);
        }
    }

    // Rules: the claim replies, from the seeded tickets: won (coins added), no win, already claimed, cancelled;
    // by ACK No. and by barcode; and the mistakes: nothing typed, an unknown ACK No., an unknown or foreign barcode.
    // (Not drawn yet, lc4000000005, is gone after the fixture's first 12-second round: Spin95_TicketDesk covers that reply.)
    [Fact]
    public void Rules_Lucky_ClaimReplies()
    {
        using (Start())
        {
            EnterLucky();
            double coins = ServerFixture.Coins(LuckyUser);
            Ask(null, null, "ClaimButton", "Pls Give Claim Details");
            Ask("AckNoInput", "12345678", "ClaimButton", "Ticket Id Wrong");
            Ask("AckNoInput", "40000001", "ClaimButton", "Successfully Claimed");
            Assert.Equal((coins + 400, coins + 400), (ServerFixture.Coins(LuckyUser), Globe.userCoins));
            Ask("AckNoInput", "40000001", "ClaimButton", "Already Claimed");

            Type("AckNoInput", "");
            Click("ScanMsgOkButton");
            Click("ScanButton");
            Ask("BarCodeInput", "lc4000000002", "ClaimButton", "Successfully Claimed");
            Assert.Equal(coins + 400, ServerFixture.Coins(LuckyUser));
            Ask("BarCodeInput", "lc4000000003", "ClaimButton", "Already Claimed");
            Ask("BarCodeInput", "lc4000000004", "ClaimButton", "Ticket Was Cancelled");
            Ask("BarCodeInput", "lc40000", "ClaimButton", "Barcode Mismatch");
            Click("ScanMsgOkButton");
            Click("ScanButton");
            Ask("BarCodeInput", "tr4000000001", "ScanOkButton", "Barcode Mismatch");
            Assert.Equal(coins + 400, ServerFixture.Coins(LuckyUser));
        }
    }

    // The info page (gameId lc): history rows with claim state and drawn cards, a row's details, reprint,
    // claim and cancel replies, results with card art, report and its print.
    [Fact]
    public void Lucky_InfoPage()
    {
        using (Start())
        {
            EnterLucky();
            // The table's content set in the Inspector, and a first reply with no rows.
            var info = Obj("InfoController").GetComponent<InfoPageController>()
                .Set("TableContent", (RectTransform)Build.Obj("contentMain").transform);
            info.SelectTab(InfoPageController.InfoTab.Result);
            EventDispatcher.Instance.Dispatch("LC_INFO_RESULT", "{\"Result\":[]}");
            Click("InfoButton");
            Assert.True(Shown("InfoPage"));
            Click("GameHistoryTab");
            RunUntil(() => GameKit.TextsUnder("Table").Contains("40000004"), 3);
            var cells = GameKit.TextsUnder("Table");
            Assert.Contains("CANCELLED", cells);
            Assert.Contains("YES", cells);
            Assert.Contains(Obj("Table").GetComponentsInChildren<Image>(), i => i.name == "suit");

            GameKit.PickRow("Table", "40000004");
            Click("Details_mc");
            RunUntil(() => Shown("Scan_Rec_Details") && Text("RecAckNo") == "40000004", 3);
            Assert.Equal("Ticket Cancelled", Text("RecClaimMsg"));
            Assert.False(Shown("Claim_mc"));
            Click("RecCloseButton");
            Click("InfoCancel_mc");
            RunUntil(() => Shown("Scan_Msg") && Text("Scan_Msg_Text") == "Already Cancelled", 3);
            Click("ScanMsgOkButton");

            GameKit.PickRow("Table", "40000003");
            var before = GameKit.Receipts();
            Click("InfoReprint_mc");
            Assert.Equal("40000003", GameKit.Field(GameKit.NewReceipt(before), "Ticket No"));
            Click("InfoClaim_mc");
            RunUntil(() => Shown("Scan_Msg") && Text("Scan_Msg_Text") == "Already Claimed", 3);
            Click("ScanMsgOkButton");

            Click("ResultTab");
            RunUntil(() => Obj("Table").GetComponentsInChildren<Image>().Any(i => i.name == "rank"), 3);

            Click("ReportTab");
            Click("Report_Details/Report_View");
            RunUntil(() => GameKit.TextsUnder("Table").Contains(GameKit.Today), 3);
            before = GameKit.Receipts();
            Click("Report_Details/Print_Report");
            Assert.Contains("Lucky Card Timer Report", GameKit.NewReceipt(before));
            Click("InfoCloseButton");
            Assert.False(Shown("InfoPage"));
        }
    }

    // ---------------- Spin 95: agent2 ----------------
    const string User = "agent2";

    static string Coins => ServerFixture.Coins(User).ToString("F2", CultureInfo.InvariantCulture);
    static string Balance => Text("Spin95Canvas/Balance");

    static void Enter()
    {
        GameKit.Enter(User, "5678", "Spin95Slot", "Spin_95_Timer");
        RunUntil(() => Text("Spin95Canvas/Timer") != "", 5);
    }

    static void EnterBetting()
    {
        GameKit.Left("sp", 60);
        Enter();
        RunUntil(() => GameKit.Interactable("PlayButton"), 3);
        GameKit.Toggle("PrintCheck", true);
    }

    // The default chip (5) on every number, played; returns the printed ticket.
    static string PlayAllNumbers()
    {
        var before = GameKit.Receipts();
        Click("Chip5");
        for (int i = 0; i < 10; i++) Click("Number" + i);
        Click("PlayButton");
        return GameKit.NewReceipt(before);
    }

    // Joining between rounds waits locked; the history strip; a timer update opens betting; the result
    // spins the wheel, then shows the win, its panel and type badge and refreshes the strip.
    [Fact]
    public void Spin95_RoundResult()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            GameKit.Draw("sp");
            GameKit.Left("sp", 96);
            Enter();
            Assert.Equal("0", Text("Spin95Canvas/Timer"));
            Assert.True(Shown("PleaseWait"));
            Assert.True(Shown("ClickDisablePatch"));
            Assert.False(GameKit.Interactable("PlayButton"));
            var history = GameKit.History("sp");
            RunUntil(() => Text("HistoryNo9") != "", 3);
            for (int i = 0; i < history.Count; i++) Assert.Equal(history[history.Count - 1 - i].ToString(), Text("HistoryNo" + (9 - i)));

            GameKit.Left("sp", 60);
            RunUntil(() => GameKit.Interactable("PlayButton"), 3);
            Assert.InRange(int.Parse(Text("Spin95Canvas/Timer")), 58, 60);
            Assert.False(Shown("ClickDisablePatch"));
            PlayAllNumbers();
            Assert.True(Shown("BetAccepted"));

            var (no, mult) = GameKit.Draw("sp");
            RunUntil(() => Shown("WinPanel"), 10);
            string win = (45 * mult).ToString();
            Assert.Equal((win, win, "50"), (Text("Spin95Canvas/WinAmount"), Text("WinPanelAmount"), Text("WinPanelBet")));
            Assert.True(Shown("WinType" + mult));
            Assert.StartsWith("spin_95_", Text("Spin95Canvas/HandId"));
            RunUntil(() => Text("HistoryNo9") == no.ToString() && Text("HistorySlot9") == (mult == 1 ? "N" : mult + "X"), 3);
        }
    }

    // The board: a number, ODD, EVEN, double, delete mode, right-click remove, the low-coin check, clear;
    // PLAY sends the stakes, prints the accepted ticket and debits the balance; repeat restores them.
    [Fact]
    public void Spin95_Board()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            double start = ServerFixture.Coins(User);
            Click("Chip10");
            Click("Number3");
            Click("ODD");
            Click("EVEN");
            Assert.Equal(("20", "10", "60", "50", "110"), (Text("Number3/Value"), Text("Number1/Value"), Text("ODD/Value"), Text("EVEN/Value"), Text("TotalBet")));
            Assert.Equal((start - 110).ToString("F2", CultureInfo.InvariantCulture), Balance);
            Click("DoubleButton");
            Assert.Equal(("40", "220"), (Text("Number3/Value"), Text("TotalBet")));
            Click("DeleteButton");
            Click("Number3");
            Assert.Equal(("0", "180"), (Text("Number3/Value"), Text("TotalBet")));
            Click("Number1", PointerEventData.InputButton.Right);
            Assert.Equal(("0", "160"), (Text("Number1/Value"), Text("TotalBet")));

            Click("Chip1000");
            for (int i = 0; i < 5 && !Shown("WarningPopup"); i++) Click("Number0");
            Assert.Equal("LOW COIN", Text("WarningText"));
            Click("WarningOkButton");
            Click("ClearButton");
            Assert.Equal(("0", Coins), (Text("TotalBet"), Balance));

            Click("Chip50");
            Click("Number7");
            var before = GameKit.Receipts();
            Click("PlayButton");
            string receipt = GameKit.NewReceipt(before);
            Assert.True(Shown("BetAccepted"));
            Assert.Contains("SPIN 95 TIMER", receipt);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", GameKit.Field(receipt, "Draw Time"));   // from the game id "spin_95_<date>_<time>_<no>"
            Assert.Equal(("50.00", "50.00"), (GameKit.Field(receipt, "7"), GameKit.Field(receipt, "TOTAL")));
            Assert.StartsWith("sp", GameKit.Field(receipt, "Barcode"));
            Assert.Equal(new[] { "N7~50" }, GameKit.Stakes(GameKit.Field(receipt, "Ticket No")));
            Assert.Equal(start - 50, ServerFixture.Coins(User));
            Assert.Equal(("0", Coins), (Text("TotalBet"), Balance));

            Click("RepeatButton");
            Assert.Equal(("50", "50"), (Text("Number7/Value"), Text("TotalBet")));
            Click("ClearButton");
        }
    }

    // The desk: scan a printed ticket, reprint prints, claim before the draw, cancel refunds; claim all
    // claims each drawn win; toggles; mistakes: nothing typed, a foreign barcode.
    [Fact]
    public void Spin95_TicketDesk()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            double start = ServerFixture.Coins(User);
            string ticket = PlayAllNumbers();
            string ack = GameKit.Field(ticket, "Ticket No"), barcode = GameKit.Field(ticket, "Barcode");

            Click("ScanButton");
            Type("BarCodeInput", "tr1234567890");
            Click("ScanOkButton");
            Assert.Equal("Barcode Mismatch", Text("Scan_Msg_Text"));
            Click("ScanMsgOkButton");
            Type("BarCodeInput", "");
            Click("ClaimButton");
            Assert.Equal("Pls Give Claim Details", Text("Scan_Msg_Text"));
            Click("ScanMsgOkButton");
            Input.TypeString(barcode + "\r");
            RunUntil(() => Shown("Scan_Rec_Details"), 3);
            Assert.Equal((ack, "NOT CLAIMED"), (Text("RecAckNo"), Text("RecClaimMsg")));

            var before = GameKit.Receipts();
            Click("Reprint_mc");
            string reprint = GameKit.NewReceipt(before);
            Assert.Contains("*** REPRINT ***", reprint);
            Assert.Equal((ack, "50.00"), (GameKit.Field(reprint, "Ticket No"), GameKit.Field(reprint, "TOTAL")));
            Click("Claim_mc");
            RunUntil(() => Shown("Scan_Msg") && Text("Scan_Msg_Text") == "Claim Time Not Reached", 3);
            Click("ScanMsgOkButton");
            Click("Cancel_mc");
            RunUntil(() => Shown("Scan_Msg") && Text("Scan_Msg_Text") == "Bet Cancelled", 3);
            Assert.Equal(start, ServerFixture.Coins(User));
            Click("ScanMsgOkButton");

            GameKit.CheckDeskToggles("", () => Globe.Spin95_Print_Check, () => Globe.Spin95_Auto_Claim);

            RunUntil(() => GameKit.Interactable("PlayButton"), 3);
            PlayAllNumbers();
            var (_, mult) = GameKit.Draw("sp");
            RunUntil(() => !GameKit.Interactable("PlayButton"), 3);
            double coins = ServerFixture.Coins(User);
            Click("InfoButton");
            Click("AllClaim_mc");
            RunUntil(() => Shown("Scan_Msg") && Text("Scan_Msg_Text") == "ALL Tickets Claimed Successfully", 5);
            Assert.True(ServerFixture.Coins(User) >= coins + 45 * mult);   // with any earlier test's unclaimed win
            Assert.Equal(ServerFixture.Coins(User), Globe.userCoins);
            Click("ScanMsgOkButton");
            Click("InfoCloseButton");
        }
    }

    // The history panel over the second socket (port 24000) lists the played ticket; the info page
    // (gameId sp) lists it unclaimed; leave to the lobby and back, log out.
    [Fact]
    public void Spin95_HistoryInfoLeaveLogout()
    {
        using (Start())
        using (GameKit.RealRounds())
        {
            EnterBetting();
            var before = GameKit.Receipts();
            Click("Chip5");
            Click("Number5");
            Click("PlayButton");
            string ack = GameKit.Field(GameKit.NewReceipt(before), "Ticket No");
            for (int i = 0; i < 40; i++)   // a history reply longer than one 1024-byte read
            {
                Click("RepeatButton");
                Click("PlayButton");
                RunUntil(() => Text("TotalBet") == "0", 2);
            }

            Click("HistoryButton");
            RunUntil(() => Shown("HistoryPanel") && GameKit.TextsUnder("HistoryRows").Contains(ack), 5);
            Assert.Equal(41 * 4, GameKit.TextsUnder("HistoryRows").Count);
            Assert.Null(Record.Exception(() => Spin95SocketControllerHistory.instance.SendMsg("{}")));   // the line is closed now: only logged
            int row = GameKit.TextsUnder("HistoryRows").IndexOf(ack);
            Assert.Equal("5", GameKit.TextsUnder("HistoryRows")[row + 1]);
            Click("HistoryCloseButton");

            Click("InfoButton");
            RunUntil(() => GameKit.TextsUnder("Table").Contains(ack), 3);
            Click("InfoCloseButton");

            int mark = ServerFixture.Mark;
            Click("LobbyButton");
            RunUntil(() => Loaded("Lobby") && !Loaded("Spin_95_Timer") && Shown("Lobby/UserName"), 5);
            Assert.True(ServerFixture.Received(mark, Globe.SessionKey, "leave_me_from_spin_95_timer"));
            Assert.Equal(Coins, Text("Lobby/Balance"));
            Click("Spin95Slot");
            RunUntil(() => Loaded("Spin_95_Timer") && Text("Spin95Canvas/Timer") != "", 5);
            Click("LogoutButton");
            RunUntil(() => Loaded("MainMenu") && !Loaded("Spin_95_Timer") && !ServerFixture.Online(User), 5);
        }
    }
}
