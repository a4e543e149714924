// Host side: builds the "Spin_95_Timer" scene (what its Unity scene file would hold): the round
// (Spin95_Manager with its wheel, badges, history strip and popups), the betting board (Spin95_BetManager,
// chips, numbers 0-9, ODD, EVEN), the ticket desk, the history panel over the second socket and the info page.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

static class Spin95Scene
{
    public static void Build()
    {
        var root = B.Obj("Spin95Canvas").transform;
        var mgr = B.Add<Spin95_Manager>("Spin95_Manager", root);
        var bets = B.Add<Spin95_BetManager>("Spin95_BetManager", root);
        var sounds = B.Obj("Sounds", root).transform;
        AudioSource Snd(string n) => B.Add<AudioSource>(n, sounds);

        // top bar
        var balance = B.Tmp("Balance", root);
        mgr.Set("Version", B.Tmp("Version", root)).Set("playerBalanceText", balance)
            .Set("usernameText", B.Tmp("UserName", root)).Set("minBetText", B.Tmp("MinBet", root))
            .Set("maxBetText", B.Tmp("MaxBet", root)).Set("handIDText", B.Tmp("HandId", root))
            .Set("runningTimerText", B.Text("Timer", root)).Set("WinAmountText", B.Text("WinAmount", root));

        // history strip (last = newest) and the win type badges indexed by double_x
        var strip = B.Obj("History", root).transform;
        var numbers = new List<Text>();
        var slots = new List<Text>();
        for (int i = 0; i < 10; i++) { numbers.Add(B.Text("HistoryNo" + i, strip)); slots.Add(B.Text("HistorySlot" + i, strip)); }
        var badges = new List<GameObject>();
        string[] badgeNames = { "N", "N", "2X", "3X", "4X" };
        for (int i = 0; i < 5; i++) badges.Add(B.Text("WinType" + i, root, badgeNames[i]).gameObject);
        foreach (var b in badges) b.SetActive(false);
        mgr.Set("winningNumberHistory", numbers).Set("winningSlotHistory", slots).Set("winType", badges);

        // wheel (number n at n*36 degrees); no curve set, so it eases out on its own
        mgr.Set("Spin95_Wheel", B.Add<Spin95_SpinWheel>("Wheel", root));

        // board: chips, then the ten numbers plus ODD and EVEN
        var chips = new List<Spin95_Chip>();
        foreach (double v in new double[] { 5, 10, 50, 100, 500, 1000 })
        {
            var chip = B.Button("Chip" + v, root).gameObject.AddComponent<Spin95_Chip>();
            chip.chipValue = v;
            chip.Set("normal", B.Obj("normal", chip.transform)).Set("selected", B.Obj("selected", chip.transform, false));
            chips.Add(chip);
        }
        var spots = new List<Spin95_Bet>();
        for (int i = 0; i < 12; i++)
        {
            string n = i < 10 ? i.ToString() : i == 10 ? "ODD" : "EVEN";
            var spot = B.Button(i < 10 ? "Number" + n : n, root).gameObject.AddComponent<Spin95_Bet>();
            spot.betNumber = n;
            spot.Set("betValueText", B.Text("Value", spot.transform, "0"));
            spot.gameObject.AddComponent<Spin95_RightClick>();
            spots.Add(spot);
        }
        bets.Set("playerBalanceText", balance).Set("TotalBetAmountText", B.Text("TotalBet", root, "0"))
            .Set("Chips", chips).Set("BetBtns", spots)
            .Set("DoubleAllBetsBtn", B.Button("DoubleButton", root, bets, "DoubleAllBets"))
            .Set("ClearAllBetsBtn", B.Button("ClearButton", root, bets, "ClearAllBets", 1))
            .Set("ButtonClick", Snd("BetButtonClick")).Set("ChipsClick", Snd("ChipsClick"));
        B.Button("RepeatButton", root, bets, "RepeatLastRoundBet");
        B.Button("DeleteButton", root, bets, "SelectAndDeleteBet");
        var patch = B.Image("ClickDisablePatch", root, false).gameObject;   // covers the board, not what follows
        var play = B.Button("PlayButton", root, bets, "PrintResult");

        // ticket desk; its CLAIM/SCAN/print check lock with PLAY between rounds
        var desk = B.Add<Spin95ScanController>("TicketDesk", root);
        var locked = new List<Button> { play };
        locked.AddRange(LuckyCardScene.TicketDesk(desk, root));

        // phase messages, popups and the win panel
        GameObject Msg(string n, string text, bool autoHide)
        {
            var go = B.Text(n, root, text).gameObject;
            if (autoHide) go.AddComponent<Spin95_AutoHide>();
            go.SetActive(false);
            return go;
        }
        var popup = B.Obj("WarningPopup", root, false);
        B.Button("WarningOkButton", popup.transform, popup, "SetActive", false);
        var win = B.Obj("WinPanel", root, false).transform;
        mgr.Set("PlaceYourBetMessage", Msg("PlaceYourBets", "PLACE YOUR BETS", true))
            .Set("BetPlaceSuccess", Msg("BetAccepted", "BET ACCEPTED", true))
            .Set("BetPlaceLastCall", Msg("LastCall", "LAST CALL", true))
            .Set("BetNoMoreBets", Msg("NoMoreBets", "NO MORE BETS", false))
            .Set("BetPleaseWait", Msg("PleaseWait", "PLEASE WAIT", false))
            .Set("ClickDisablePatch", patch)
            .Set("buttonsLockedWhenBlocked", locked.ToArray())
            .Set("minMaxBetWarningPopup", popup).Set("betWarningMessage", B.Tmp("WarningText", popup.transform))
            .Set("winPanel", win.gameObject)
            .Set("WinAmountTextWinPanel", B.Text("WinPanelAmount", win)).Set("BetAmountTextWinPanel", B.Text("WinPanelBet", win))
            .Set("BonusPannel", B.Obj("BonusPanel", root, false))
            .Set("ButtonClick", Snd("ButtonClick")).Set("Placetourchips", Snd("PlaceYourChips"))
            .Set("NoMoreBets", Snd("NoMoreBets")).Set("LastChance", Snd("LastChance"))
            .Set("WheelStart", Snd("WheelStart")).Set("WheelStop", Snd("WheelStop"));
        B.Button("LobbyButton", root, mgr, "GoToLobby");
        B.Button("LogoutButton", root, mgr, "Logout");

        // history panel over the second socket (port 24000): rows are copies of a prefab with 4 texts
        var hist = B.Add<Spin95TimerHistoryReceiver>("HistoryReceiver", root);
        var prefabs = B.Obj("Prefabs", root, false).transform;
        var row = B.Obj("HistoryRow", prefabs);
        foreach (var c in new[] { "RowNo", "RowHandId", "RowTotalBet", "RowWon" }) B.Tmp(c, row.transform);
        var panel = B.Obj("HistoryPanel", root, false).transform;
        hist.Set("socket", hist.gameObject.AddComponent<Spin95SocketControllerHistory>())
            .Set("historyDetailsPrefab", row).Set("historyParent", B.Obj("HistoryRows", panel).transform)
            .Set("historyPanel", panel.gameObject).Set("TotalPlay", B.Tmp("TotalPlay", panel))
            .Set("TotalWon", B.Tmp("TotalWon", panel)).Set("buttonClickSound", Snd("HistoryClick"));
        B.Button("HistoryButton", root, hist, "RequestHistory");
        B.Button("HistoryCloseButton", panel, panel.gameObject, "SetActive", false);

        var info = B.InfoPage(B.Add<InfoPageController>("InfoController", root), "sp", "GiveSpin95Result", "GiveSpin95GameDetails", "Spin95AutoClaim");
        B.Button("InfoButton", root, info, "Open");
    }
}
