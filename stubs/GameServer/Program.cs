// Stand-in for the game server (not the real server): a console program that answers the client's protocol.
//
// Ports (127.0.0.1 only): TCP 20019 main socket (client sends newline-ended JSON, server answers JSON objects,
// one per line); TCP 24000 Spin 95 history socket (`info`); HTTP 20080 (see Http.cs) with /ws for the WebGL transport.
//
// Info page request names (InfoPageController gameId / resultMsg / historyMsg / allClaimMsg):
//   lc: GiveLuckyResult   / GiveLuckyGameDetails   / LuckyCardAutoCliam   (the client's defaults)
//   tr: GiveTripleResult  / GiveTripleGameDetails  / TripleAutoClaim
//   sp: GiveSpin95Result  / GiveSpin95GameDetails  / Spin95AutoClaim
//
// Options: --version X (current client version, default 1.0; login with another version -> version_wrong)
//          --update (version.json announces a newer version and its installer url)
//          --round-seconds N (round length, default 108)   --server-hour H (hour reported in timer messages)
//          --seed N (random draws)   --data FILE (default users.json beside the program)
// Console: `coins USER AMOUNT` pushes a top-up (add_user_coins) to USER's session, `coins USER AMOUNT admin` the
// admin's (Admin_Coin_Add); `users` lists balances.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// One client connection: main TCP socket, WebSocket or history socket.
class Conn
{
    public string Key, Kind;
    public User User;
    readonly Action<string> write;
    readonly object wlock = new object();
    public Conn(string kind, Action<string> write)
    {
        Kind = kind;
        this.write = write;
        Key = Guid.NewGuid().ToString("N").Substring(0, 16);
    }
    public void Send(JObject o) => Send(o.ToString(Formatting.None));
    public void Send(string json)
    {
        Server.Log("->", this, json);
        lock (wlock) { try { write(json); } catch (Exception e) { Server.Log("!!", this, "send failed: " + e.Message); } }
    }
}

// Splits a character stream into top-level JSON objects (newline-ended or not), minding strings.
class Framer
{
    readonly StringBuilder sb = new StringBuilder();
    int depth; bool inStr, esc;
    public List<string> Push(string chunk)
    {
        var list = new List<string>();
        foreach (char ch in chunk)
        {
            if (depth == 0 && ch != '{') continue;
            sb.Append(ch);
            if (inStr) { if (esc) esc = false; else if (ch == '\\') esc = true; else if (ch == '"') inStr = false; }
            else if (ch == '"') inStr = true;
            else if (ch == '{') depth++;
            else if (ch == '}' && --depth == 0) { list.Add(sb.ToString()); sb.Clear(); }
        }
        return list;
    }
}

static partial class Server
{
    public static readonly object Lock = new object(), LogLock = new object();
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static string Version = "1.0", DataFile;
    public static bool Update;
    public static int RoundSeconds = 108, ServerHour = -1;
    public static Random Rng = new Random();

    static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            string next = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i])
            {
                case "--version": Version = next; i++; break;
                case "--update": Update = true; break;
                case "--round-seconds": RoundSeconds = Math.Max(12, int.Parse(next, Inv)); i++; break;
                case "--server-hour": ServerHour = int.Parse(next, Inv); i++; break;
                case "--seed": Rng = new Random(int.Parse(next, Inv)); i++; break;
                case "--data": DataFile = next; i++; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return;
            }
        }
        LoadData(DataFile ?? Path.Combine(AppContext.BaseDirectory, "users.json"));
        Listen(20019, tc => Serve(tc, "tcp"));
        Listen(24000, tc => Serve(tc, "hist"));
        Listen(HttpPort, HttpConn);
        new Thread(Ticker) { IsBackground = true }.Start();
        Console.WriteLine("GameServer stand-in: tcp 20019, history 24000, http " + HttpPort + ", version " + Version +
                          (Update ? " (announcing " + NewerVersion() + ")" : "") + ", round " + RoundSeconds + " s");
        string line;
        while ((line = Console.ReadLine()) != null) ConsoleCommand(line.Trim());
        Thread.Sleep(Timeout.Infinite); // stdin closed: keep serving
    }

    static void Listen(int port, Action<TcpClient> serve)
    {
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient tc = l.AcceptTcpClient();
                new Thread(() => { try { serve(tc); } catch (Exception e) { Console.WriteLine("connection error: " + e.Message); } }) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    // Main socket (tcp) and history socket (hist): newline-ended JSON each way.
    static void Serve(TcpClient tc, string kind)
    {
        NetworkStream ns = tc.GetStream();
        var c = new Conn(kind, s =>
        {
            byte[] b = Encoding.UTF8.GetBytes(kind == "hist" ? s : s + "\n");
            ns.Write(b, 0, b.Length);
        });
        Connected(c);
        var framer = new Framer();
        byte[] buf = new byte[8192];
        try
        {
            int n;
            while ((n = ns.Read(buf, 0, buf.Length)) > 0)
                foreach (string m in framer.Push(Encoding.UTF8.GetString(buf, 0, n))) Handle(c, m);
        }
        catch (IOException) { }
        finally { Disconnected(c); tc.Close(); }
    }

    public static void Log(string dir, Conn c, string text)
    {
        if (text.Length > 220) text = text.Substring(0, 220) + "...";
        string who = c == null ? "" : c.Kind + ":" + c.Key.Substring(0, 6) + (c.User != null ? "/" + c.User.name : "");
        lock (LogLock) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss", Inv) + " " + dir + " [" + who + "] " + text);
    }

    public static void Connected(Conn c)
    {
        Log("++", c, "connected");
        c.Send(J("msg", "user_session_key", "session_key", c.Key));
    }

    public static void Disconnected(Conn c)
    {
        Log("--", c, "disconnected");
        lock (Lock)
        {
            foreach (GameDef g in Games.Values) g.Players.Remove(c);
            if (c.User != null && c.User.Session == c) c.User.Session = null;
            c.User = null;
        }
    }

    static void ConsoleCommand(string line)
    {
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        lock (Lock)
        {
            if (p[0] == "coins" && (p.Length == 3 || p.Length == 4 && p[3] == "admin") && double.TryParse(p[2], NumberStyles.Float, Inv, out double amt))
            {
                if (!Users.TryGetValue(p[1], out User u)) { Console.WriteLine("no user " + p[1]); return; }
                u.coins = Math.Round(u.coins + amt, 2);
                u.Purchases.Add((DateTime.Now, amt));
                Console.WriteLine(u.name + " balance " + u.coins.ToString("F2", Inv) + (u.Session == null ? " (not logged in)" : ""));
                if (u.Session != null)
                    u.Session.Send(p.Length == 4 ? J("msg", "Admin_Coin_Add", "coin_update", amt, "session_id", u.Session.Key)
                        : J("msg", "add_user_coins", "coins", amt, "session_id", u.Session.Key, "total_coin", u.coins));
            }
            else if (p[0] == "users")
                foreach (User u in Users.Values)
                    Console.WriteLine(u.name + " " + u.coins.ToString("F2", Inv) + (u.Session != null ? " online" : ""));
            else Console.WriteLine("commands: coins USER AMOUNT [admin] | users");
        }
    }

    public static JObject J(params object[] kv)
    {
        var o = new JObject();
        for (int i = 0; i + 1 < kv.Length; i += 2)
            o[(string)kv[i]] = kv[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(kv[i + 1]);
        return o;
    }

    static string S(JObject o, string k)
    {
        JToken t = o[k];
        return t == null || t.Type == JTokenType.Null ? "" : t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
    }

    // ---- dispatch of one client message ----
    public static void Handle(Conn c, string text)
    {
        Log("<-", c, text);
        JObject o;
        try { o = JObject.Parse(text); } catch (Exception e) { Log("!!", c, "bad JSON: " + e.Message); return; }
        string msg = S(o, "msg");
        lock (Lock)
        {
            if (c.Kind == "hist") { if (msg == "info") HistoryInfo(c, o); return; }
            if (msg == "login") { Login(c, o); return; }
            if (c.User == null) { Log("!!", c, "not logged in, '" + msg + "' ignored"); return; }
            switch (msg)
            {
                case "logout_me":
                    foreach (GameDef g in Games.Values) g.Players.Remove(c);
                    if (c.User.Session == c) c.User.Session = null;
                    c.User = null;
                    return;
                case "change_my_password":
                    if (S(o, "old_password") != c.User.password) { c.Send(J("msg", "old_password_wrong", "session_id", c.Key)); return; }
                    c.User.password = S(o, "new_password");
                    c.Send(J("msg", "password_update_success", "session_id", c.Key));
                    return;
                case "report_summary": Report(c, o); return;
                case "scan_details": TicketReply(c, S(o, "barcode_no"), null, "scan"); return;
                case "fetchBet": TicketReply(c, null, S(o, "ack_no"), "fetch"); return;
                case "rePrint": TicketReply(c, null, S(o, "ack_no"), "reprint"); return;
                case "barcode_scan": Claim(c, o); return;
                case "cancel_Ticket": Cancel(c, o); return;
            }
            foreach (GameDef g in Games.Values)
            {
                if (msg == g.Join) { g.Players.Add(c); c.Send(TimerMsg(g, g.Current, c, true)); return; }
                if (msg == g.Leave) { g.Players.Remove(c); return; }
                if (msg == g.Ping) { c.Send(TimerMsg(g, g.Update, c, false)); return; }
                if (msg == g.Ack) return;
                if (msg == g.HistoryMsg) { c.Send(HistoryMsg(g, J("msg", g.HistoryMsg, "session_id", c.Key))); return; }
                if (msg == g.BetMsg) { Bet(c, g, o); return; }
                if (msg == g.InfoResultReq) { InfoResult(c, g, o); return; }
                if (msg == g.InfoHistoryReq) { InfoHistory(c, g, o); return; }
                if (msg == g.AllClaimReq) { AllClaim(c, g, o); return; }
            }
            Log("!!", c, "unknown message '" + msg + "'");
        }
    }

    static void Login(Conn c, JObject o)
    {
        string ver = S(o, "version");
        if (ver != "" && ver != Version) { c.Send(J("msg", "version_wrong", "version", Version)); return; }
        if (!Users.TryGetValue(S(o, "user_name"), out User u)) { c.Send(J("msg", "user_not_exist")); return; }
        if (u.password != S(o, "password")) { c.Send(J("msg", "incorrrect_password")); return; }
        if (u.Session != null && u.Session != c) { c.Send(J("msg", "user_already_logged_in")); return; }
        if (c.User != null && c.User != u && c.User.Session == c) c.User.Session = null;
        c.User = u;
        u.Session = c;
        JObject r = J("msg", "user_login_accepted", "session_key", c.Key, "session_id", c.Key, "user_name", u.name,
            "agent_id", u.agent_id, "coin_balance", u.coins, "DRAW_GAMES", u.DRAW_GAMES);
        foreach (var p in u.limits) r[p.Key] = p.Value;
        c.Send(r);
    }
}
