// The lobby, through the host's scenes against the game server stand-in; then EligibleGame's packing.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host;

public class LobbyTests
{
    static Vector2 Pos(string slot) => Obj(slot).GetComponent<RectTransform>().anchoredPosition;
    static double Balance() => double.Parse(Text("Lobby/Balance"), CultureInfo.InvariantCulture);

    // Name, balance, version; only the allowed games, packed; welcome voice once; the announcement.
    [Fact]
    public void LobbyShowsUserAndGames()
    {
        using var _ = Start();
        Login("agent2", "5678");
        double coins = ServerFixture.Coins("agent2");
        Assert.Equal(coins.ToString("F2"), Text("Lobby/Balance"));
        Assert.Equal(Application.version, Text("Lobby/Version"));
        Assert.True(Shown("TripleChanceSlot") && Shown("Spin95Slot"));
        Assert.False(Shown("LuckyCardSlot"));
        Assert.Equal(new Vector2(-600, 0), Pos("TripleChanceSlot"));
        Assert.Equal(new Vector2(0, 0), Pos("Spin95Slot"));
        Assert.True(Shown("WelcomeVoice"));
        string announcement;
        using (var http = new HttpClient()) announcement = http.GetStringAsync("http://127.0.0.1:20080/announcement/announcement.txt").Result;
        Assert.NotEqual("", announcement);
        RunUntil(() => Text("WelcomeText") == announcement, 5);

        var first = Obj("Lobby");
        MainController.Instance.UnloadSceneAsync("Lobby");   // back to the lobby from a game: no second welcome
        MainController.Instance.LoadScene("Lobby", LoadSceneMode.Additive);
        RunUntil(() => first == null && Loaded("Lobby") && Shown("Lobby/UserName") && Text("Lobby/UserName") == "agent2");
        Assert.False(Shown("WelcomeVoice"));
    }

    // Selecting a game unloads the lobby and loads the game's scene.
    [Fact]
    public void SelectGameLoadsIt()
    {
        using var _ = Start();
        Login("agent1", "1234");
        Screen.fullScreen = false;
        Click("TripleChanceSlot");
        RunUntil(() => Loaded("TripleChance") && !Loaded("Lobby"), 10);
        RunUntil(() => SocketController.ActiveGame == "TripleChance", 3);
        Assert.True(Screen.fullScreen);
        Assert.True(MainController.Instance.loadedBundles.ContainsKey("TripleChance"));
    }

    // A pushed top-up (add_user_coins) and an Admin_Coin_Add raise the shown and stored balance; another
    // session's top-up and an empty coin_update change nothing. In a game, top-ups pushed before its timer is
    // under 90 wait for it, and add up.
    [Fact]
    public void PushedCoinsRaiseBalance()
    {
        using var _ = Start();
        using var rounds = GameKit.RealRounds();
        Login("agent1", "1234");
        double start = Balance();
        try
        {
            ServerFixture.Command("coins agent1 25");
            RunUntil(() => Balance() == start + 25, 3);
            string key = Globe.SessionKey;
            ServerFixture.SendTo("agent1", "{\"msg\":\"add_user_coins\",\"coins\":500,\"session_id\":\"someone-else\",\"total_coin\":1}");
            ServerFixture.SendTo("agent1", "{\"msg\":\"Admin_Coin_Add\",\"coin_update\":null,\"session_id\":\"" + key + "\"}");
            ServerFixture.Command("coins agent1 10.5 admin");
            RunUntil(() => Balance() != start + 25, 3);
            Run(0.2);
            Assert.Equal(start + 35.5, Balance());
            Assert.Equal(start + 35.5, DataHandler.Instance.GetUserDetails().coin_balance);

            GameKit.Left("tr", 96);
            Click("TripleChanceSlot");
            RunUntil(() => Loaded("TripleChance") && Text("Header/SingleMax") != "", 10);
            ServerFixture.Command("coins agent1 500");
            ServerFixture.Command("coins agent1 250");
            Run(0.5);
            Assert.Equal((start + 35.5).ToString("F2"), Text("Header/Balance"));
            GameKit.Left("tr", 84);
            RunUntil(() => Text("Header/Balance") == (start + 785.5).ToString("F2"), 3);
        }
        finally { ServerFixture.Command("coins agent1 -785.5"); }
    }

    // Change password: validation messages, then the server's "Old Password Wrong" / "Password update success".
    [Fact]
    public void ChangePassword()
    {
        using var _ = Start();
        Login("agent3", "0000");
        Click("ChangePasswordButton");
        Assert.Equal("agent3", Text("CP_UserName"));
        string Msg() => Text("CP_Message");
        void Submit(string old, string fresh, string confirm)
        {
            Type("OldPassword", old); Type("NewPassword", fresh); Type("ConfirmPassword", confirm);
            Obj("CP_Message").GetComponent<TMPro.TMP_Text>().text = "";
            Click("CP_Submit");
        }
        Submit("", "1111", "1111");
        Assert.Equal("Please Check All Field", Msg());
        Submit("0000", "1111", "2222");
        Assert.Equal("Password & conform password need to be same", Msg());
        Submit("9999", "1111", "1111");
        RunUntil(() => Msg() == "Old Password Wrong", 3);
        Submit("0000", "1\"1\\1", "1\"1\\1");                // a quote and a backslash go through as typed
        RunUntil(() => Msg() == "Password update success", 3);
        Submit("1\"1\\1", "0000", "0000");                   // put it back
        RunUntil(() => Msg() == "Password update success", 3);
    }

    // Logout sends logout_me, unloads the lobby, resets the socket and goes back to MainMenu; the user can log in again.
    [Fact]
    public void Logout()
    {
        using var _ = Start();
        Login("agent2", "5678");
        int mark = ServerFixture.Mark;
        string key = Globe.SessionKey;
        Click("LogoutButton");
        RunUntil(() => Loaded("MainMenu") && !Loaded("Lobby"), 5);
        RunUntil(() => ServerFixture.Received(mark, key, "\"logout_me\"", key), 3);
        RunUntil(() => Globe.SessionKey != key && Globe.socketConnection.Connected, 5);
        Assert.False(Shown("NoInternetPanel"));
        Assert.False(ServerFixture.Online("agent2"));
        Login("agent2", "5678");
    }

    // The agent report opens with today's dates, shows the reply's six totals; a picked start date is sent.
    [Fact]
    public void AgentReport()
    {
        using var _ = Start();
        Login("agent1", "1234");
        using var replies = new Events("AGENT_REPORT");
        string Totals(string json)
        {
            var r = JObject.Parse(json);
            string F(string k) => ((double?)r[k] ?? 0).ToString("F2");
            return $"Sales: {F("bet")}\nWon: {F("won")}\nPurchase: {F("purchase")}\nCash Balance: {F("cash_balance")}\nMargin: {F("profit")}\nNet: {F("net")}";
        }
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Click("ReportButton");
        Assert.True(Shown("ReportPage") && Shown("ReportLoading"));
        Assert.Equal(today, Text("StartDate"));
        Assert.Equal(today, Text("EndDate"));
        RunUntil(() => replies.Got.Count == 1, 3);
        Assert.False(Shown("ReportLoading"));
        Assert.Equal(Totals(replies.Got[0].json), Text("Totals"));

        var first = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        Click("StartDateButton");
        Assert.True(Shown("cal1") && !Shown("cal2"));
        Click($"cal1/Grid/{first.Year}-{first.Month}-1");
        Assert.Equal(first.ToString("yyyy-MM-dd"), Text("StartDate"));
        Assert.False(Shown("cal1"));
        int mark = ServerFixture.Mark;
        Click("ReportRefresh");
        RunUntil(() => replies.Got.Count == 2, 3);
        Assert.True(ServerFixture.Received(mark, Globe.SessionKey, "\"report_summary\"", "\"start_date\":\"" + first.ToString("yyyy-MM-dd") + "\"", "\"end_date\":\"" + today + "\""));
        Assert.Equal(Totals(replies.Got[1].json), Text("Totals"));
        Click("ReportClose");
        Assert.False(Shown("ReportPage"));
    }

    // LobbyManager.EligibleGame: the allowed games take the authored slot positions in list order, whatever the
    // token order, spaces, doubled / trailing "~" or unknown tokens; later calls still pack into the authored positions.
    [Fact]
    public void EligibleGamePacksAllowedSlots()
    {
        using var _ = Start(waitMenu: false);
        void Games(string drawGames) =>
            EventDispatcher.Instance.Dispatch("USER_DATA", "{\"user_name\":\"agent9\",\"coin_balance\":5,\"DRAW_GAMES\":\"" + drawGames + "\"}");
        string Layout() => string.Join(" ", new[] { "TripleChanceSlot", "LuckyCardSlot", "Spin95Slot" }
            .Select(s => Shown(s) ? s[0] + "@" + Pos(s).x : s[0] + "-"));
        RunUntil(() => DataHandler.Instance != null && Loaded("Main"));
        Games("DG_spin95Timer");
        MainController.Instance.LoadScene("Lobby", LoadSceneMode.Additive);
        RunUntil(() => Loaded("Lobby") && Text("Lobby/UserName") == "agent9");
        Assert.Equal("T- L- S@-600", Layout());
        var lobby = Obj("Lobby").GetComponent<LobbyManager>();

        Games(" DG_spin95Timer ~~DG_luckyTimer~DG_bogus~");
        lobby.EligibleGame();
        Assert.Equal("T- L@-600 S@0", Layout());
        Games("");
        lobby.EligibleGame();
        Assert.Equal("T- L- S-", Layout());
    }
}
