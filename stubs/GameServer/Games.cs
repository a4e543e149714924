// Stand-in for the game server (not the real server): users, rounds, tickets, claims, cancels and reports.
//
// Payouts (stake x factor), paid on claim (or at the draw when the ticket asked for auto claim):
//   Triple Chance (draw 000-999): single = last digit x9, double = last two digits x90, triple = all three x900.
//   Spin 95 (draw 0-9): the drawn number x9 x the drawn multiplier.
//   Lucky Card (draw card 0-11 = rank*4 + suit): the drawn card x10 x the drawn multiplier.
//   Multiplier (double_x): 1 (N) 80 %, 2 (2X) 10 %, 3 (3X) 6 %, 4 (4X) 4 %.  Triple Chance has none (1).
// Round: each game draws every --round-seconds (108); running_timer counts down from 108 to 1, betting closes at 10
// (BET_TIME_REACHED), the result goes out at 0 and a timer update with 108 starts the next round. Timer updates go
// to the players who joined every 12 seconds (108, 96, ... 12), and on a ping.
// Reports: bet = stakes of tickets not cancelled; won = winnings of drawn tickets; purchase = coins pushed with the
// console `coins` command; cash_balance = balance now; profit = bet - won; net = purchase - profit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

class User
{
    public string name, password, DRAW_GAMES;
    public double coins;
    public int agent_id;
    public JObject limits = new JObject();
    public Conn Session;
    public List<(DateTime time, double amount)> Purchases = new List<(DateTime, double)>();
}

class Round { public string Game, Id; public int No; public DateTime End; public bool Drawn; public int Result, Mult = 1; }

class Bet { public char Kind; public int Num; public double Amt; } // Kind: S/D/T (Triple Chance), N (Spin 95), C (Lucky Card)

class Ticket
{
    public string Ack, Barcode, User, Status = "open"; // open / claimed / cancelled
    public GameDef Game;
    public Round Round;
    public DateTime Time;
    public List<Bet> Bets = new List<Bet>();
    public double Total;
    public bool AutoClaim;
}

// One game: its message names and its running round.
class GameDef
{
    public string Id, Prefix, Join, Leave, Ping, Ack, Current, Update, Result, HistoryMsg, BetMsg,
        ScanReply, FetchReply, ReprintReply, ClaimReply,
        InfoResultReq, InfoResultReply, InfoHistoryReq, InfoHistoryReply, AllClaimReq, AllClaimOk, AllClaimAlready;
    public Round Cur;
    public int RoundNo, LastUpdate = -1;
    public List<Round> Draws = new List<Round>();
    public HashSet<Conn> Players = new HashSet<Conn>();
}

static partial class Server
{
    public static Dictionary<string, User> Users = new Dictionary<string, User>();
    public static Dictionary<string, GameDef> Games = new Dictionary<string, GameDef>
    {
        ["tr"] = new GameDef { Id = "tr", Prefix = "TR", Join = "add_me_in_triple_timer", Leave = "leave_me_from_triple_timer",
            Ping = "Triple_Ping_Msg", Ack = "Triple_Update_Timer_acknow", Current = "triple_current_time",
            Update = "triple_timer_update", Result = "triple_timer_result", HistoryMsg = "triple_timer_history",
            BetMsg = "triple_timer_bet", ScanReply = "TripleScanDetailsFetch", FetchReply = "TripleBetDetailsFetch",
            ReprintReply = "RePrintTripleBetDetailsFetch", ClaimReply = "tr_claim_detail",
            InfoResultReq = "GiveTripleResult", InfoResultReply = "TripleChanceResult",
            InfoHistoryReq = "GiveTripleGameDetails", InfoHistoryReply = "TripleGameDetailsFetch",
            AllClaimReq = "TripleAutoClaim", AllClaimOk = "SuccessfullyUpdatedTripleAllClaim",
            AllClaimAlready = "AlreadyUpdatedTripleAllClaim" },
        ["sp"] = new GameDef { Id = "sp", Prefix = "spin_95", Join = "add_me_in_spin_95_timer", Leave = "leave_me_from_spin_95_timer",
            Ping = "Spin95_Ping_Msg", Ack = "Spin95_Update_Timer_acknow", Current = "spin_95_current_time",
            Update = "spin_95_timer_update", Result = "spin_95_result", HistoryMsg = "spin_95_timer_history",
            BetMsg = "spin95_timer_bet", ScanReply = "Spin95ScanDetailsFetch", FetchReply = "Spin95BetDetailsFetch",
            ReprintReply = "RePrintSpin95BetDetails", ClaimReply = "sp_claim_detail",
            InfoResultReq = "GiveSpin95Result", InfoResultReply = "Spin95Result",
            InfoHistoryReq = "GiveSpin95GameDetails", InfoHistoryReply = "Spin95GameDetailsFetch",
            AllClaimReq = "Spin95AutoClaim", AllClaimOk = "Spin95AllClaim", AllClaimAlready = "Spin95AllClaim" },
        ["lc"] = new GameDef { Id = "lc", Prefix = "LC", Join = "add_me_in_lucky_card_timer", Leave = "leave_me_from_lucky_card_timer",
            Ping = "Lucky_Ping_Msg", Ack = "Lucky_Update_Timer_acknow", Current = "lucky_card_current_time",
            Update = "lucky_card_timer_update", Result = "lucky_card_result", HistoryMsg = "lucky_card_timer_history",
            BetMsg = "lucky_card_timer_bet", ScanReply = "LuckyScanDetailsFetch", FetchReply = "LuckyBetDetailsFetch",
            ReprintReply = "RePrintLuckyBetDetails", ClaimReply = "lc_claim_detail",
            InfoResultReq = "GiveLuckyResult", InfoResultReply = "LuckyResult",
            InfoHistoryReq = "GiveLuckyGameDetails", InfoHistoryReply = "LuckyGameDetailsFetch",
            AllClaimReq = "LuckyCardAutoCliam", AllClaimOk = "SuccessfullyUpdatedLuckyAllClaim",
            AllClaimAlready = "AlreadyUpdatedLuckyAllClaim" },
    };
    static readonly Dictionary<string, Ticket> ByAck = new Dictionary<string, Ticket>();
    static readonly Dictionary<string, Ticket> ByBarcode = new Dictionary<string, Ticket>();
    static int nextAck = 10000001;
    public static string Announcement = "";

    static string Fmt(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", Inv);
    static double Money(double v) => Math.Round(v, 2);

    // ---- data file ----
    static void LoadData(string path)
    {
        JObject d = JObject.Parse(File.ReadAllText(path));
        Announcement = (string)d["announcement"] ?? "";
        foreach (JObject u in d["users"])
            Users[(string)u["name"]] = new User { name = (string)u["name"], password = (string)u["password"],
                coins = (double)u["coins"], agent_id = (int)u["agent_id"], DRAW_GAMES = (string)u["DRAW_GAMES"],
                limits = (JObject)u["limits"] ?? new JObject() };
        DateTime now = DateTime.Now;
        foreach (GameDef g in Games.Values) NewRound(g, now);
        GameDef lc = Games["lc"];
        var prev = new Round { Game = "lc", No = 0, End = now, Drawn = true,
            Result = (int?)d["lucky_previous_draw"]?["card"] ?? 0, Mult = (int?)d["lucky_previous_draw"]?["double_x"] ?? 1 };
        prev.Id = RoundId(lc, prev);
        lc.Draws.Add(prev);
        foreach (JObject s in d["lucky_tickets"] ?? new JArray())
        {
            var t = new Ticket { Ack = (string)s["ack_no"], Barcode = (string)s["barcode_no"], User = (string)s["user"],
                Status = (string)s["status"] ?? "open", Game = lc, Round = (string)s["round"] == "current" ? lc.Cur : prev,
                Time = now.AddSeconds(-30) };
            int card = 0;
            foreach (JToken a in s["bets"]) { if ((double)a > 0) t.Bets.Add(new Bet { Kind = 'C', Num = card, Amt = (double)a }); card++; }
            t.Total = t.Bets.Sum(b => b.Amt);
            ByAck[t.Ack] = t;
            ByBarcode[t.Barcode] = t;
        }
        Console.WriteLine("loaded " + Users.Count + " users, " + ByAck.Count + " Lucky Card tickets from " + path);
    }

    // ---- rounds ----
    static string RoundId(GameDef g, Round r) => g.Prefix + "_" + r.End.ToString("yyyy-MM-dd_HH:mm:ss", Inv) + "_" + r.No;

    static void NewRound(GameDef g, DateTime start)
    {
        g.Cur = new Round { Game = g.Id, No = ++g.RoundNo, End = start.AddSeconds(RoundSeconds) };
        g.Cur.Id = RoundId(g, g.Cur);
        g.LastUpdate = -1;
    }

    static int Remaining(GameDef g) =>
        Math.Clamp((int)Math.Ceiling((g.Cur.End - DateTime.Now).TotalSeconds), 0, RoundSeconds);

    static void Ticker()
    {
        while (true)
        {
            Thread.Sleep(200);
            lock (Lock)
            {
                foreach (GameDef g in Games.Values)
                {
                    while (DateTime.Now >= g.Cur.End) { Draw(g); NewRound(g, g.Cur.End); }
                    int r = Remaining(g);
                    if ((RoundSeconds - r) % 12 == 0 && r != g.LastUpdate)
                    {
                        g.LastUpdate = r;
                        foreach (Conn c in g.Players.ToList()) c.Send(TimerMsg(g, g.Update, c, false));
                    }
                }
            }
        }
    }

    static int DrawMult()
    {
        int x = Rng.Next(100);
        return x < 80 ? 1 : x < 90 ? 2 : x < 96 ? 3 : 4;
    }

    static void Draw(GameDef g)
    {
        Round r = g.Cur;
        r.Result = Rng.Next(g.Id == "tr" ? 1000 : g.Id == "sp" ? 10 : 12);
        r.Mult = g.Id == "tr" ? 1 : DrawMult();
        r.Drawn = true;
        g.Draws.Add(r);
        Console.WriteLine("draw " + r.Id + ": " + ResultText(r) + (r.Mult > 1 ? " x" + r.Mult : ""));
        foreach (Ticket t in ByAck.Values.Where(t => t.Round == r && t.Status == "open" && t.AutoClaim).ToList())
        {
            double w = Win(t);
            t.Status = "claimed";
            if (w <= 0 || !Users.TryGetValue(t.User, out User u)) continue;
            u.coins = Money(u.coins + w);
            if (u.Session != null)
                u.Session.Send(J("msg", "AutoClaimUpdateCoins", "session_id", u.Session.Key, "ack_no", t.Ack,
                    "winning_money", w, "coin_update", u.coins, "UpdateTotalCoin", u.coins));
        }
        foreach (Conn c in g.Players.ToList())
        {
            double won = c.User == null ? 0 : ByAck.Values.Where(t => t.Round == r && t.User == c.User.name && t.Status != "cancelled").Sum(Win);
            JObject m = J("msg", g.Result, "session_id", c.Key, "game_id", r.Id, "winning_no", r.Result.ToString(Inv),
                "winning_money", won, "autowinningamount", won, "bonus_amount", 0, "total_money", c.User?.coins ?? 0);
            if (g.Id != "tr") m["double_x"] = r.Mult.ToString(Inv);
            c.Send(HistoryMsg(g, m));
        }
    }

    static string ResultText(Round r) => r.Game == "tr" ? r.Result.ToString("D3", Inv) : r.Result.ToString(Inv);

    // Last 10 draws, oldest first (newest last): winning_history/history and slot_history (multipliers).
    static JObject HistoryMsg(GameDef g, JObject m)
    {
        var last = g.Draws.Skip(Math.Max(0, g.Draws.Count - 10)).ToList();
        var h = new JArray(last.Select(r => r.Result.ToString(Inv)));
        m["history"] = h;
        m["slot_history"] = new JArray(last.Select(r => r.Mult.ToString(Inv)));
        if (g.Id == "tr") m["winning_history"] = h.DeepClone();
        return m;
    }

    static JObject TimerMsg(GameDef g, string name, Conn c, bool join)
    {
        DateTime now = DateTime.Now;
        string pre = g.Id == "sp" ? "sp_95" : g.Id;
        JObject m = J("msg", name, "session_id", c.Key, "running_timer", Remaining(g),
            pre + "_game_id", g.Cur.Id, pre + "_Next_draw_time", Fmt(g.Cur.End), "gameRunning", true,
            "Server_current_hr", (ServerHour >= 0 ? ServerHour : now.Hour).ToString(Inv),
            "Server_current_min", now.Minute.ToString(Inv), "Server_current_sec", now.Second.ToString(Inv),
            "Server_current_date", now.ToString("yyyy-MM-dd", Inv));
        if (join && c.User != null)
            foreach (var p in c.User.limits) m[p.Key] = p.Value;
        return join || g.Id != "tr" ? HistoryMsg(g, m) : m;
    }

    // ---- bets ----
    static double Lim(User u, string key, double def) => u.limits[key] != null ? (double)u.limits[key] : def;

    static void Bet(Conn c, GameDef g, JObject o)
    {
        User u = c.User;
        var bets = new List<Bet>();
        bool bad = false;
        bool auto = false;
        if (g.Id == "tr")
        {
            foreach (var (field, kind, max) in new[] { ("single_bet_array", 'S', 9), ("double_bet_array", 'D', 99), ("triple_bet_array", 'T', 999) })
                if (o[field] is JArray arr)
                    foreach (JObject b in arr)
                    {
                        bool ok = int.TryParse((string)b["value"], NumberStyles.Integer, Inv, out int n) && n >= 0 && n <= max;
                        double amt = (double?)b["chips_value"] ?? 0;
                        if (!ok || amt <= 0) bad = true; else bets.Add(new Bet { Kind = kind, Num = n, Amt = amt });
                    }
            auto = o["AutoClaim"]?.Type == JTokenType.Boolean && (bool)o["AutoClaim"];
        }
        else
        {
            int i = 0;
            foreach (JToken a in o["user_bet_array"] as JArray ?? new JArray())
            {
                double amt = a.Type == JTokenType.Float || a.Type == JTokenType.Integer ? (double)a : 0;
                if (i < (g.Id == "sp" ? 10 : 12) && amt > 0) bets.Add(new Bet { Kind = g.Id == "sp" ? 'N' : 'C', Num = i, Amt = amt });
                else if (amt < 0) bad = true;
                i++;
            }
            string ac = S(o, g.Id == "sp" ? "auto_claim" : "AutoClaim").ToLowerInvariant();
            auto = ac == "yes" || ac == "true";
        }
        double total = Money(bets.Sum(b => b.Amt));
        if (Remaining(g) <= 10)
        {
            c.Send(J("msg", "BET_TIME_REACHED", "session_id", c.Key, "game_id", g.Cur.Id, "coin_update", u.coins, "coin_balance", u.coins));
            return;
        }
        string reason = bad ? "invalid bet" : bets.Count == 0 ? "no bet" : total > u.coins ? "low balance" : null;
        foreach (Bet b in bets)
        {
            string k = b.Kind == 'S' ? "singleBet" : b.Kind == 'D' ? "doubleBet" : b.Kind == 'T' ? "TripleBet" : b.Kind == 'N' ? "spinBet" : "cardBet";
            if (reason == null && (b.Amt < Lim(u, k + "Min", 1) || b.Amt > Lim(u, k + "Max", 100000))) reason = "bet limit";
        }
        if (reason != null)
        {
            c.Send(J("msg", "BET_REJECTED", "session_id", c.Key, "reason", reason, "coin_update", u.coins, "coin_balance", u.coins));
            return;
        }
        u.coins = Money(u.coins - total);
        var t = new Ticket { Ack = (nextAck++).ToString(Inv), User = u.name, Game = g, Round = g.Cur, Time = DateTime.Now,
            Bets = bets, Total = total, AutoClaim = auto };
        do t.Barcode = g.Id + Rng.NextInt64(1000000000L, 9999999999L).ToString(Inv); while (ByBarcode.ContainsKey(t.Barcode));
        ByAck[t.Ack] = t;
        ByBarcode[t.Barcode] = t;
        c.Send(J("msg", "BET_ACCEPTED", "session_id", c.Key, "ack_no", t.Ack, "barcode_no", t.Barcode, "game_id", g.Cur.Id,
            "total_bet", total, "coin_update", u.coins, "coin_balance", u.coins,
            "server_current_time", t.Time.ToString("HH:mm:ss", Inv), "draw_time", Fmt(g.Cur.End)));
    }

    static double Win(Ticket t)
    {
        Round r = t.Round;
        if (!r.Drawn) return 0;
        double w = 0;
        foreach (Bet b in t.Bets)
            switch (b.Kind)
            {
                case 'S': if (r.Result % 10 == b.Num) w += b.Amt * 9; break;
                case 'D': if (r.Result % 100 == b.Num) w += b.Amt * 90; break;
                case 'T': if (r.Result == b.Num) w += b.Amt * 900; break;
                case 'N': if (r.Result == b.Num) w += b.Amt * 9 * r.Mult; break;
                case 'C': if (r.Result == b.Num) w += b.Amt * 10 * r.Mult; break;
            }
        return Money(w);
    }

    // ---- ticket look-ups, claims, cancels ----
    static string Amt(double a) => a.ToString("0.0#", Inv);
    static string BetList(Ticket t, char kind) =>
        string.Join(",", t.Bets.Where(b => b.Kind == kind).Select(b => (kind == 'D' ? b.Num.ToString("D2", Inv) : kind == 'T' ? b.Num.ToString("D3", Inv) : b.Num.ToString(Inv)) + "~" + Amt(b.Amt)));
    // Spin 95 and Lucky Card list every slot ("n~amount", 0.0 for none) in slot order.
    static string AllSlots(Ticket t) =>
        string.Join(",", Enumerable.Range(0, t.Game.Id == "sp" ? 10 : 12).Select(n => n + "~" + Amt(t.Bets.Where(b => b.Num == n).Sum(b => b.Amt))));
    static string ClaimState(Ticket t) => t.Status == "cancelled" ? "Ticket_Was_Cancelled" : t.Status == "claimed" ? "YES" : "NO";

    static JObject TicketJson(string msg, Ticket t, Conn c)
    {
        JObject m = J("msg", msg, "session_id", c.Key, "ack_no", t.Ack, "TicketId", t.Ack, "BarCode", t.Barcode, "barcode_no", t.Barcode,
            "GameId", t.Round.Id, "TotalBet", t.Total, "TicketTime", Fmt(t.Time), "DrawTime", Fmt(t.Round.End),
            "WinningAmount", Win(t), "winning_money", Win(t), "claim_msg", ClaimState(t),
            "Result", t.Round.Drawn ? ResultText(t.Round) : "", "coin_update", c.User.coins);
        if (t.Game.Id == "tr")
        {
            m["SingleBet"] = m["single_bet"] = BetList(t, 'S');
            m["DoubleBet"] = m["double_bet"] = BetList(t, 'D');
            m["TripleBet"] = m["triple_bet"] = BetList(t, 'T');
        }
        else m["Bets"] = AllSlots(t);
        return m;
    }

    static Ticket Own(Conn c, Ticket t) => t != null && t.User == c.User.name ? t : null;

    static void TicketReply(Conn c, string barcode, string ack, string what)
    {
        Ticket t = null;
        if (barcode != null) ByBarcode.TryGetValue(barcode, out t); else ByAck.TryGetValue(ack ?? "", out t);
        t = Own(c, t);
        if (t == null) { c.Send(J("msg", "TicketIdWrong", "session_id", c.Key, "ack_no", ack ?? "", "barcode_no", barcode ?? "")); return; }
        c.Send(TicketJson(what == "scan" ? t.Game.ScanReply : what == "fetch" ? t.Game.FetchReply : t.Game.ReprintReply, t, c));
    }

    static void Claim(Conn c, JObject o)
    {
        string bc = S(o, "barcode_no"), ack = S(o, "ack_no");
        Ticket t;
        if (bc == "" || bc == "barcode_damage")
        {
            ByAck.TryGetValue(ack, out t);
            if ((t = Own(c, t)) == null) { c.Send(J("msg", "TicketIdWrong", "session_id", c.Key, "ack_no", ack)); return; }
        }
        else
        {
            ByBarcode.TryGetValue(bc, out t);
            if ((t = Own(c, t)) == null)
            {
                string pre = bc.Length >= 2 && Games.ContainsKey(bc.Substring(0, 2)) ? bc.Substring(0, 2) + "_" : "";
                c.Send(J("msg", pre + "claim_detail", "session_id", c.Key, "claim_msg", "Invaild-Data", "barcode_no", bc, "coin_update", c.User.coins));
                return;
            }
        }
        string cm;
        if (t.Status == "cancelled") cm = "Ticket_Was_Cancelled";
        else if (t.Status == "claimed") cm = "Already_claimed";
        else if (!t.Round.Drawn) cm = "Claimed_Time_Not_Come";
        else
        {
            double w = Win(t);
            t.Status = "claimed";
            c.User.coins = Money(c.User.coins + w);
            cm = w > 0 ? "Successfully_Claim" : "no_winning";
        }
        JObject m = TicketJson(t.Game.ClaimReply, t, c);
        m["claim_msg"] = cm;
        c.Send(m);
    }

    static void Cancel(Conn c, JObject o)
    {
        string ack = S(o, "ack_no");
        ByAck.TryGetValue(ack, out Ticket t);
        if ((t = Own(c, t)) == null) { c.Send(J("msg", "TicketIdWrong", "session_id", c.Key, "ack_no", ack)); return; }
        if (t.Status == "cancelled") { c.Send(J("msg", "already_cancelled", "session_id", c.Key, "ack_no", ack, "coin_update", c.User.coins)); return; }
        if (t.Round.Drawn || t.Status != "open") { c.Send(J("msg", "game_time_over", "session_id", c.Key, "ack_no", ack, "coin_update", c.User.coins)); return; }
        t.Status = "cancelled";
        c.User.coins = Money(c.User.coins + t.Total);
        c.Send(J("msg", "bet_cancelled", "session_id", c.Key, "ack_no", t.Ack, "barcode_no", t.Barcode, "refund", t.Total,
            "coin_update", c.User.coins, "total_coin", c.User.coins));
    }

    // ---- info page, reports, Spin 95 history socket ----
    static DateTime Day(JObject o, string key)
    {
        return DateTime.TryParse(S(o, key), Inv, DateTimeStyles.None, out DateTime d) ? d.Date : DateTime.Today;
    }

    static List<Ticket> Tickets(Conn c, string game, DateTime from, DateTime to) =>
        ByAck.Values.Where(t => t.User == c.User.name && (game == null || t.Game.Id == game)
            && t.Time.Date >= from && t.Time.Date <= to).OrderByDescending(t => t.Time).ToList();

    static void InfoResult(Conn c, GameDef g, JObject o)
    {
        DateTime day = Day(o, "date");
        var draws = g.Draws.Where(r => r.End.Date == day).Reverse().Take(100).ToList();
        if (draws.Count == 0) { c.Send(J("msg", g.InfoResultReply, "session_id", c.Key, "status", "NoDataAvailable")); return; }
        c.Send(J("msg", g.InfoResultReply, "session_id", c.Key, "status", "ok",
            "Result", draws.Select(r => ResultText(r)).ToList(), "Slot", draws.Select(r => r.Mult.ToString(Inv)).ToList(),
            "GameId", draws.Select(r => r.Id).ToList(), "DrawTime", draws.Select(r => Fmt(r.End)).ToList()));
    }

    static void InfoHistory(Conn c, GameDef g, JObject o)
    {
        var ts = Tickets(c, g.Id, Day(o, "start_date"), Day(o, "end_date"));
        c.Send(J("msg", g.InfoHistoryReply, "session_id", c.Key,
            "TicketId", ts.Select(t => t.Ack).ToList(), "BarcodeId", ts.Select(t => t.Barcode).ToList(),
            "GameId", ts.Select(t => t.Round.Id).ToList(), "Play", ts.Select(t => t.Total).ToList(),
            "Won", ts.Select(t => Win(t)).ToList(),
            "Cliam", ts.Select(t => t.Status == "claimed" ? "YES" : t.Status == "cancelled" ? "CANCELLED" : "NO").ToList(),
            "Result", ts.Select(t => t.Round.Drawn ? ResultText(t.Round) + "-" + t.Round.Mult : "none - ").ToList(),
            "DrawTime", ts.Select(t => Fmt(t.Round.End)).ToList(), "TicketTime", ts.Select(t => Fmt(t.Time)).ToList()));
    }

    // tr/lc: claims every drawn winning ticket in the range. sp: lists the drawn tickets; the client claims each.
    static void AllClaim(Conn c, GameDef g, JObject o)
    {
        var ts = Tickets(c, g.Id, Day(o, "start_date"), Day(o, "end_date")).Where(t => t.Round.Drawn && t.Status != "cancelled").ToList();
        if (g.Id == "sp")
        {
            c.Send(J("msg", g.AllClaimOk, "session_id", c.Key, "total_coin", c.User.coins, "coin_update", c.User.coins,
                "TicketId", ts.Select(t => t.Ack).ToList(), "BarcodeId", ts.Select(t => t.Barcode).ToList(),
                "Won", ts.Select(t => Win(t)).ToList(), "Claimed", ts.Select(t => t.Status == "claimed" ? "YES" : "NO").ToList()));
            return;
        }
        var open = ts.Where(t => t.Status == "open" && Win(t) > 0).ToList();
        double sum = Money(open.Sum(t => Win(t)));
        foreach (Ticket t in open) t.Status = "claimed";
        c.User.coins = Money(c.User.coins + sum);
        c.Send(J("msg", open.Count > 0 ? g.AllClaimOk : g.AllClaimAlready, "session_id", c.Key, "claimed_count", open.Count,
            "claimed_amount", sum, "coin_update", c.User.coins, "total_coin", c.User.coins));
    }

    // report_summary: game_name "all" -> Agent_report (lobby); no game_name -> Report (ticket desk);
    // tr/sp/lc -> both, since the info page (Agent_report) and the Triple desk (Report) send the same request.
    static void Report(Conn c, JObject o)
    {
        string game = S(o, "game_name");
        DateTime from = Day(o, "start_date"), to = Day(o, "end_date");
        var ts = Tickets(c, Games.ContainsKey(game) ? game : null, from, to);
        double bet = Money(ts.Where(t => t.Status != "cancelled").Sum(t => t.Total));
        double won = Money(ts.Where(t => t.Status != "cancelled").Sum(t => Win(t)));
        double purchase = Money(c.User.Purchases.Where(p => p.time.Date >= from && p.time.Date <= to).Sum(p => p.amount));
        if (game != "")
            c.Send(J("msg", "Agent_report", "session_id", c.Key, "game_name", game, "start_date", from.ToString("yyyy-MM-dd", Inv),
                "end_date", to.ToString("yyyy-MM-dd", Inv), "bet", bet, "won", won, "purchase", purchase,
                "cash_balance", c.User.coins, "profit", Money(bet - won), "net", Money(purchase - (bet - won))));
        if (game != "all")
            c.Send(J("msg", "Report", "session_id", c.Key, "total_play", bet, "total_won", won,
                "ticket_count", ts.Count(t => t.Status != "cancelled")));
    }

    // Port 24000 `info`: the user's last COUNT Spin 95 tickets.
    static void HistoryInfo(Conn c, JObject o)
    {
        Users.TryGetValue(S(o, "USER_NAME"), out User u);
        int count = int.TryParse(S(o, "COUNT"), out int n) && n > 0 ? n : 10;
        var ts = u == null ? new List<Ticket>() :
            ByAck.Values.Where(t => t.User == u.name && t.Game.Id == "sp").OrderByDescending(t => t.Time).Take(count).ToList();
        c.Send(J("msg", "info_details_received", "session_key", c.Key, "game", "sp_97_ti",
            "hand_id", ts.Select(t => t.Ack).ToList(), "total_bet", ts.Select(t => t.Total).ToList(),
            "winning_money", ts.Select(t => Win(t)).ToList(),
            "winning_no", ts.Select(t => t.Round.Drawn ? t.Round.Result : -1).ToList(),
            "slot_no", ts.Select(t => t.Round.Drawn ? t.Round.Mult : 0).ToList()).ToString(Newtonsoft.Json.Formatting.None));
    }
}
