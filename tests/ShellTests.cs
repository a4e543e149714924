// The start, update check, bundles, connection upkeep, WebGL transport, exit, window, panels and login,
// through the host's scenes against the game server stand-in; then the socket framing and Receiver routing rules.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using GaldaTor.UI;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

public class ShellTests
{
    // Main's parts come up and stay across loads; the socket connects and the first message is routed.
    [Fact]
    public void StartConnectsAndKeepsMain()
    {
        using var _ = Start();
        Assert.NotNull(MainController.Instance);
        foreach (var part in new[] { "MainController", "SocketController", "Receiver", "UI", "AssetBundleLoader", "ApkInstaller" })
            Assert.Equal("DontDestroyOnLoad", Obj(part).scene.name);
        Assert.True(Globe.socketConnection.Connected);
        Assert.Contains("\"user_session_key\",\"session_key\":\"" + Globe.SessionKey + "\"", Globe.ServerMessage);
        Assert.False(Shown("NoInternetPanel") || Shown("ProgressPanel"));
    }

    // Same version -> "No updates available." and MainMenu; newer -> update button; update now downloads the
    // installer and, when it cannot be started, shows the toast.
    [Fact]
    public void UpdateCheck()
    {
        using (Start())
        {
            Assert.Equal("No updates available.", Text("UpdateStatus"));
            Assert.False(Shown("UpdateButton"));
        }
        ServerFixture.SetUpdate(true);
        string path = Environment.GetEnvironmentVariable("PATH");
        try
        {
            using var _ = Start(waitMenu: false);
            RunUntil(() => Shown("UpdateButton"));
            Assert.StartsWith("Update available!", Text("UpdateStatus"));
            Assert.Contains("1.1", Text("UpdateStatus"));
            Run(0.3);
            Assert.False(Loaded("MainMenu"));

            var file = Path.Combine(Application.temporaryCachePath, "GaldatorSuper_Update.exe");
            File.Delete(file);
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");   // no opener: nothing may be launched by a test
            Click("UpdateButton");
            Assert.True(Shown("DownloadProgress"));
            RunUntil(() => Shown("UpdateErrorToast"));
            Assert.Equal("Could not start the update.", Text("UpdateErrorText"));
            Assert.True(Shown("UpdateButton"));
            using (var http = new System.Net.Http.HttpClient())
                Assert.Equal(http.GetByteArrayAsync("http://127.0.0.1:20080/installer/GameSetup.exe").Result, File.ReadAllBytes(file));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
            ServerFixture.SetUpdate(false);
        }
    }

    // A game in the manifest loads through the loader (shared assets first, cached); a bundle that cannot be
    // fetched is retried, then BundleLoadFailed shows the popup and goes back to the scene that was left.
    [Fact]
    public void GameBundles()
    {
        using var _ = Start();
        var mc = MainController.Instance;
        mc.LoadScene("Lucky_Card", LoadSceneMode.Additive);
        RunUntil(() => Loaded("Lucky_Card"));
        Assert.Equal(new[] { "Lucky_Card", "sharedassets" }, mc.loadedBundles.Keys.OrderBy(k => k));
        Assert.True(Caching.IsVersionCached("http://127.0.0.1:20080/bundles/Lucky_Card.bundle", new Hash128(1, 0, 0, 0)));
        Assert.False(Shown("ProgressPanel"));

        var manifest = (BundleWrapper)typeof(MainController).GetField("manifest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mc);
        manifest.bundles["Spin_95_Timer"].url = "http://127.0.0.1:20080/bundles/missing.bundle";
        mc.UnloadSceneAsync("MainMenu");                     // as the lobby leaves for a game
        mc.LoadScene("Spin_95_Timer", LoadSceneMode.Additive);
        RunUntil(() => Shown("ProgressPanel"), 3);
        RunUntil(() => Shown("NoInternetPanel"), 10);
        RunUntil(() => Loaded("MainMenu"), 3);
        Assert.False(Loaded("Spin_95_Timer"));
        Assert.False(Shown("ProgressPanel") || mc.loadedBundles.ContainsKey("Spin_95_Timer"));
    }

    // A drop while a game is open -> MainMenu and the no-internet panel, reconnect every second, indicator
    // follows; InternetChecker shows / hides the panel, "reconnect" re-checks.
    [Fact]
    public void ConnectionUpkeep()
    {
        using var _ = Start();
        Sprite Indicator() => Obj("ConnectionIndicator").GetComponent<Image>().sprite;
        Login("agent3", "0000");
        Click("LuckyCardSlot");
        RunUntil(() => Loaded("Lucky_Card") && SocketController.ActiveGame == "Lucky_Card");
        RunUntil(() => Indicator().name == "connected", 2);

        string key = Globe.SessionKey;
        Globe.SocketIp = "127.0.0.3";                         // the server stays out of reach for a while
        Globe.socketConnection.Client.Shutdown(SocketShutdown.Both);
        Assert.Null(Record.Exception(() => SendServerMsg.SendMsg("{\"msg\":\"ping\"}")));   // a send on the dropped line is only logged
        RunUntil(() => Loaded("MainMenu") && !Loaded("Lucky_Card") && Shown("NoInternetPanel"), 5);
        RunUntil(() => Indicator().name == "disconnected", 2);
        Run(1.2);
        Globe.SocketIp = "127.0.0.1";
        RunUntil(() => Globe.SessionKey != key && Indicator().name == "connected", 4);
        Click("ReconnectButton");                             // online: the check finds nothing lost
        Run(0.1);
        Assert.False(Shown("NoInternetPanel"));

        Player.ReachabilityOverride = NetworkReachability.NotReachable;
        RunUntil(() => Shown("NoInternetPanel"), 2);
        Click("ReconnectButton");                             // still offline: shown again
        Assert.True(Shown("NoInternetPanel"));
        Player.ReachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
        RunUntil(() => !Shown("NoInternetPanel"), 2);
        Assert.True(Loaded("MainMenu"));
    }

    // The WebGL transport receives the server's encrypted first message; Receiver routes the decrypted JSON.
    [Fact]
    public void WebGLTransport()
    {
        using var _ = Start(waitMenu: false, webgl: true);
        RunUntil(() => Globe.SessionKey != "", 10);
        Assert.Null(Globe.socketConnection);
        Assert.StartsWith("{\"msg\":\"user_session_key\",\"session_key\":\"" + Globe.SessionKey + "\"", Globe.ServerMessage);
        RunUntil(() => Loaded("MainMenu"));
    }

    // Escape opens the exit dialog and the quit panel (its path tween); No hides; quit and Yes send logout_me and quit.
    [Fact]
    public void ExitAndQuit()
    {
        using (Start())
        {
            int mark = ServerFixture.Mark;
            Key(KeyCode.Escape);
            Assert.True(Shown("ExitPanel") && Shown("QuitPanel"));
            var end = Obj("QuitPath2").transform.position;
            Assert.NotEqual(end, Obj("QuitPanel").transform.position);
            RunUntil(() => Vector3.Distance(Obj("QuitPanel").transform.position, end) < 0.01f, 3);
            Click("ExitNo");
            Assert.False(Shown("ExitPanel"));
            Assert.False(Player.QuitRequested);
            Click("QuitYes");
            Assert.True(Player.QuitRequested);
            RunUntil(() => ServerFixture.Received(mark, Globe.SessionKey, "\"logout_me\""), 3);
        }
        using (Start())
        {
            int mark = ServerFixture.Mark;
            Key(KeyCode.Escape);
            Click("ExitYes");
            Assert.False(Shown("ExitPanel"));
            Assert.True(Player.QuitRequested);
            RunUntil(() => ServerFixture.Received(mark, Globe.SessionKey, "\"logout_me\""), 3);
        }
    }

    // The lobby's full-screen button toggles full screen; minimize does nothing off Windows.
    [Fact]
    public void Window()
    {
        using var _ = Start(waitMenu: false);
        MainController.Instance.LoadScene("Lobby", LoadSceneMode.Additive);
        RunUntil(() => Loaded("Lobby") && Shown("FullScreenButton"));
        bool full = Screen.fullScreen;
        Click("FullScreenButton");
        Assert.Equal(!full, Screen.fullScreen);
        Click("MinimizeButton");
        Assert.Equal(!full, Screen.fullScreen);
        Click("FullScreenButton");
        Assert.Equal(full, Screen.fullScreen);
    }

    // The progress panel shows its value and resets on hide; the loading panel shows and hides.
    [Fact]
    public void ProgressAndLoadingPanels()
    {
        using var _ = Start(waitMenu: false);
        RunUntil(() => UIController.Instance != null && Loaded("Main"));
        var ui = UIController.Instance;
        ui.ShowProgress(ui.OnProgressUpdate, 0.3f);
        Assert.True(Shown("ProgressPanel"));
        Assert.Equal("30.00%", Text("ProgressValue"));
        ui.onProgressUpdate(0.755f);
        Assert.Equal("75.50%", Text("ProgressValue"));
        ui.HideProgress();
        Assert.False(Shown("ProgressPanel"));
        Assert.Equal("0.00%", Text("ProgressValue"));
        var loading = Obj("Loading").GetComponent<Loading>();
        loading.Show();
        Assert.True(Shown("LoadingPanel"));
        loading.Hide();
        Assert.False(Shown("LoadingPanel"));
    }

    // Empty fields, the three refusals, version_wrong, then Enter logs in: user data stored and the lobby loads.
    [Fact]
    public void LoginRefusalsThenEnter()
    {
        using var _ = Start();
        string Msg() => Text("Login/Message");
        Click("LoginButton");
        Assert.Equal("Please enter User Name", Msg());
        Type("Login/UserName", "agent3");
        Click("LoginButton");
        Assert.Equal("Please enter Password", Msg());
        Assert.Equal("", Text("Login/UserName"));

        void Try(string user, string password, string shown)
        {
            Type("Login/UserName", user);
            Type("Login/Password", password);
            Click("LoginButton");
            RunUntil(() => Msg() == shown, 3, shown);
        }
        Try("nobody", "0000", "User not Exist");
        Try("agent3", "1234", "Please check Your Password");
        using (var other = new TcpClient("127.0.0.1", 20019))       // another terminal holds agent3
        {
            other.ReceiveTimeout = 5000;
            var s = other.GetStream();
            var hello = Encoding.ASCII.GetBytes("{\"msg\":\"login\",\"user_name\":\"agent3\",\"password\":\"0000\"}\n");
            s.Write(hello, 0, hello.Length);
            var buf = new byte[4096]; string got = ""; int n;
            while (!got.Contains("user_login_accepted") && (n = s.Read(buf, 0, buf.Length)) > 0) got += Encoding.ASCII.GetString(buf, 0, n);
            Assert.Contains("user_login_accepted", got);
            Try("agent3", "0000", "User Already Logged in");
        }
        RunUntil(() => !ServerFixture.Online("agent3"), 3);
        Thread.Sleep(100);

        string version = Receiver.Version;
        Receiver.Version = "0.9";
        try
        {
            Type("Login/UserName", "agent3");
            Type("Login/Password", "0000");
            Click("LoginButton");
            RunUntil(() => Shown("VersionWrongPanel"), 3);
            Assert.False(Loaded("Lobby"));
        }
        finally { Receiver.Version = version; }

        Key(KeyCode.Return);
        RunUntil(() => Loaded("Lobby") && !Loaded("MainMenu"), 5);
        var user = DataHandler.Instance.GetUserDetails();
        Assert.Equal("agent3", user.user_name);
        Assert.Equal("DG_luckyTimer~", user.DRAW_GAMES);
        Assert.Equal("agent3", Globe.userName);
        Assert.Equal(103, Globe.Agent_ID);
    }

    // SocketController framing: several objects in one read, one object split across reads, braces and an escaped
    // quote inside a string, noise between objects; each object is handed to Receiver once, in order.
    [Fact]
    public void SocketFramesMessagesAcrossReads()
    {
        var fake = new TcpListener(IPAddress.Parse("127.0.0.2"), 20019);   // a server we script, beside the real one
        fake.Start();
        try
        {
            using var _ = Start(waitMenu: false);
            Globe.SocketIp = "127.0.0.2";
            using var events = new Events("AGENT_REPORT");
            string a = "{\"msg\":\"Agent_report\",\"bet\":1,\"note\":\"a } { \\\" b\"}", b = "{\"msg\":\"Agent_report\",\"bet\":2,\"o\":{\"x\":[1]}}";
            var accept = fake.AcceptTcpClientAsync();
            RunUntil(() => accept.IsCompleted, 5);
            using var client = accept.Result;
            client.NoDelay = true;
            var s = client.GetStream();
            foreach (var chunk in new[] { "\r\n{\"msg\":\"user_session_key\",\"session_key\":\"k1\"}\n" + a + "\n  ", b.Substring(0, 17), b.Substring(17) + "\n" })
            {
                var bytes = Encoding.ASCII.GetBytes(chunk);
                s.Write(bytes, 0, bytes.Length);
                Run(0.15);
            }
            RunUntil(() => events.Got.Count >= 2, 3);
            Run(0.1);
            Assert.Equal("k1", Globe.SessionKey);
            Assert.Equal(new[] { a, b }, events.Got.Select(e => e.json));
        }
        finally { fake.Stop(); }
    }

    // Receiver routing by SocketController.ActiveGame: the same message goes to the open game's event; a Spin 95
    // info result only while Spin 95 is open; an unknown claim state is dropped.
    [Fact]
    public void ReceiverRoutesByActiveGame()
    {
        using var _ = Start();
        using var events = new Events("TR_BET_REJECTED", "SPIN95_BET_REJECTED", "LC_BET_REJECTED", "TR_ALREADY_CLAIMED", "SPIN95_ALREADY_CLAIMED",
            "LC_ALREADY_CLAIMED", "LC_CLAIM_SUCCESS", "TR_CLAIM_SUCCESS", "SPIN95_REPORT", "LC_REPORT", "SPIN95_INFO_RESULT", "TR_BET_ACCEPTED_DATA", "TRIPLE_BET_ACCEPTED");
        string Route(string game, string json, bool consumed = true)
        {
            events.Got.Clear();
            SocketController.ActiveGame = game;
            Globe.jsonMessage = json;
            Player.Frame();
            Assert.Equal(consumed, Globe.jsonMessage == null);
            Assert.All(events.Got.Where(e => e.json != null), e => Assert.Equal(json, e.json));
            return string.Join(",", events.Got.Select(e => e.name));
        }
        Assert.Equal("TR_BET_REJECTED", Route("TripleChance", "{\"msg\":\"BET_REJECTED\"}"));
        Assert.Equal("SPIN95_BET_REJECTED", Route("Spin_95_Timer", "{\"msg\":\"BET_REJECTED\"}"));
        Assert.Equal("LC_BET_REJECTED", Route("Lucky_Card", "{\"msg\":\"BET_REJECTED\"}"));
        Assert.Equal("TR_BET_ACCEPTED_DATA,TRIPLE_BET_ACCEPTED", Route("TripleChance", "{\"msg\":\"BET_ACCEPTED\"}"));
        Assert.Equal("TR_ALREADY_CLAIMED", Route("TripleChance", "{\"msg\":\"tr_claim_detail\",\"claim_msg\":\"Already_claimed\"}"));
        Assert.Equal("SPIN95_ALREADY_CLAIMED", Route("Spin_95_Timer", "{\"msg\":\"sp_claim_detail\",\"claim_msg\":\"Already_claimed\"}"));
        Assert.Equal("LC_CLAIM_SUCCESS", Route("Lucky_Card", "{\"msg\":\"lc_claim_detail\",\"claim_msg\":\"no_winning\"}"));
        Assert.Equal("", Route("TripleChance", "{\"msg\":\"tr_claim_detail\",\"claim_msg\":\"\"}"));
        Assert.Equal("SPIN95_REPORT", Route("Spin_95_Timer", "{\"msg\":\"Report\"}"));
        Assert.Equal("SPIN95_INFO_RESULT", Route("Spin_95_Timer", "{\"msg\":\"Spin95TimerResult\"}"));
        Assert.Equal("", Route("Lucky_Card", "{\"msg\":\"Spin95TimerResult\"}", consumed: false));
    }
}
