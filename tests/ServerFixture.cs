// Test side: the game server stand-in in this process (the ports must be free), and the
// host's scenes run in real-time frames with find / text / click helpers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

static class ServerFixture
{
    static readonly object gate = new object();
    static bool started;
    static Type server;
    static readonly List<string> log = new List<string>();
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    // The lobby's announcement address (announcements.example) reaches the stand-in through it as a proxy,
    // as the README says for the host; loopback goes direct. Set before any HTTP client of the process exists.
    [ModuleInitializer]
    internal static void Proxy()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:20080");
        Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
    }

    public static void Ensure()
    {
        lock (gate)
        {
            if (started) return;
            started = true;
            if (Listening(20019)) throw new InvalidOperationException("port 20019 is taken: stop the game server stand-in first");
            server = Assembly.Load("GameServer").GetType("Server", true);
            var main = server.GetMethod("Main", All);
            var data = Path.Combine(Path.GetDirectoryName(server.Assembly.Location), "users.json");
            Console.SetOut(new LogTee());
            new Thread(() => { try { main.Invoke(null, new object[] { new[] { "--round-seconds", "12", "--seed", "1", "--data", data } }); } catch (Exception) { } })
                { IsBackground = true }.Start();
            var sw = Stopwatch.StartNew();
            while (!(Listening(20019) && Listening(20080)))
            {
                if (sw.Elapsed.TotalSeconds > 10) throw new InvalidOperationException("game server stand-in did not start");
                Thread.Sleep(20);
            }
        }
    }

    static bool Listening(int port)
    {
        try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", port); return true; } }
        catch (SocketException) { return false; }
    }

    // ---- the in-process server: its log (what it received), console, flags, sessions ----
    sealed class LogTee : TextWriter
    {
        readonly StringBuilder line = new StringBuilder();
        public override Encoding Encoding => Encoding.UTF8;
        public override void Write(char c)
        {
            lock (log)
            {
                if (c == '\n') { log.Add(line.ToString()); line.Clear(); if (log.Count > 20000) log.RemoveRange(0, 10000); }
                else line.Append(c);
            }
        }
        public override void WriteLine(string s) { lock (log) { Write(s); Write('\n'); } }
    }

    public static int Mark { get { lock (log) return log.Count; } }

    // The server received, after mark, a message from that session containing every part.
    public static bool Received(int mark, string sessionKey, params string[] parts)
    {
        string who = "<- [tcp:" + sessionKey.Substring(0, Math.Min(6, sessionKey.Length));
        lock (log) return log.Skip(Math.Min(mark, log.Count)).Any(l => l.Contains(who) && parts.All(l.Contains));
    }

    public static void SetUpdate(bool on) => server.GetField("Update").SetValue(null, on);
    public static void Command(string line) => server.GetMethod("ConsoleCommand", All).Invoke(null, new object[] { line });

    static object Field(object o, string name) => o.GetType().GetField(name, All).GetValue(o);
    static object User(string name) => ((System.Collections.IDictionary)server.GetField("Users").GetValue(null))[name];
    public static bool Online(string user) => Field(User(user), "Session") != null;
    public static double Coins(string user) => (double)Field(User(user), "coins");

    public static void SendTo(string user, string json)
    {
        var conn = Field(User(user), "Session");
        conn.GetType().GetMethod("Send", new[] { typeof(string) }).Invoke(conn, new object[] { json });
    }
}

// The host's scenes (example/), frames in real time, and what a user sees and does.
static class Host
{
    sealed class Stopper : IDisposable { public void Dispose() => Stop(); }

    // Resets the engine, registers the host's scenes, loads "Main" and waits for MainMenu and a session key unless told
    // not to. Disposing the result closes the connections (the server logs the user out).
    public static IDisposable Start(bool waitMenu = true, bool webgl = false, bool windows = false)
    {
        ServerFixture.Ensure();
        Stop();
        Player.Reset();
        Player.ReachabilityOverride = NetworkReachability.ReachableViaLocalAreaNetwork;
        Globe.SocketIp = "127.0.0.1";
        Globe.SessionKey = "";
        Globe.jsonMessage = Globe.ServerMessage = null;
        SocketController.ActiveGame = null;
        Receiver.UserAddCoinMsg = false;
        MainScene.WebGL = webgl;
        MainScene.Windows = windows;
        Program.RegisterScenes();
        SceneManager.LoadScene("Main");
        if (waitMenu) RunUntil(() => Loaded("MainMenu") && Globe.SessionKey != "", 15);
        return new Stopper();
    }

    // Closes the last start's TCP / WebSocket connection and empties the socket's message queue.
    public static void Stop()
    {
        var sc = Player.AllObjects.Select(g => g.GetComponent<SocketController>()).FirstOrDefault(c => c != null);
        var reader = sc == null ? null : (Thread)typeof(SocketController).GetField("clientReceiveThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sc);
        try { Globe.socketConnection?.Close(); } catch (Exception) { }
        reader?.Join(3000);
        Globe.socketConnection = null;
        ((ConcurrentQueue<string>)typeof(SocketController).GetField("inbox", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        if (Globe.webSocket != null) { try { Globe.webSocket.Close().Wait(2000); } catch (Exception) { } Globe.webSocket = null; }
        Player.ReachabilityOverride = null;
    }

    public static void RunUntil(Func<bool> done, double seconds = 10, [CallerArgumentExpression("done")] string what = null)
    {
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.Elapsed.TotalSeconds > seconds) Assert.Fail("timed out after " + seconds + " s waiting for " + what);
            Player.Frame();
            Thread.Sleep(5);
        }
    }

    public static void Run(double seconds)
    {
        var sw = Stopwatch.StartNew();
        while (sw.Elapsed.TotalSeconds < seconds) { Player.Frame(); Thread.Sleep(5); }
    }

    public static bool Loaded(string scene) => SceneManager.GetSceneByName(scene).isLoaded;

    // The first object, active or not, named NAME or ending in the path Parent/Child.
    public static GameObject Obj(string name) => Player.AllObjects.FirstOrDefault(g => ("/" + Program.PathOf(g)).EndsWith("/" + name));
    public static bool Shown(string name) { var g = Obj(name); return g != null && g.activeInHierarchy; }

    public static string Text(string name)
    {
        var g = Obj(name);
        Assert.True(g != null, "no object " + name);
        var tmp = g.GetComponent<TMP_Text>();
        if (tmp != null) return tmp.text;
        var input = g.GetComponent<TMP_InputField>();
        return input != null ? input.text : g.GetComponent<Text>().text;
    }

    public static void Click(string name, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        Assert.True(Shown(name), name + " is not shown");
        Assert.True(UnityEngine.EventSystems.Pointer.Click(Obj(name), button), "nothing on " + name + " reacted to the click");
    }

    public static void Type(string name, string text) => Obj(name).GetComponent<TMP_InputField>().text = text;

    public static void Key(KeyCode key) { Input.PressKey(key); Player.Frame(); }

    // Logs in through the MainMenu form and waits for the lobby to show the user.
    public static void Login(string user, string password)
    {
        Type("Login/UserName", user);
        Type("Login/Password", password);
        Click("LoginButton");
        RunUntil(() => Loaded("Lobby") && Shown("Lobby/UserName") && Text("Lobby/UserName") == user, 10);
    }

    // Collects the named events' payloads (null for no-argument events) while it lives.
    public sealed class Events : IDisposable
    {
        public readonly List<(string name, string json)> Got = new List<(string, string)>();
        readonly List<(string, Action<string>, Action)> subs = new List<(string, Action<string>, Action)>();
        public Events(params string[] names)
        {
            foreach (var n in names)
            {
                Action<string> a = s => Got.Add((n, s));
                Action b = () => Got.Add((n, null));
                EventDispatcher.Instance.Subscribe(n, a);
                EventDispatcher.Instance.Subscribe(n, b);
                subs.Add((n, a, b));
            }
        }
        public void Dispose() { foreach (var (n, a, b) in subs) { EventDispatcher.Instance.Unsubscribe(n, a); EventDispatcher.Instance.Unsubscribe(n, b); } }
    }
}
