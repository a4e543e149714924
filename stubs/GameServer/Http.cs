// Stand-in for the game server (not the real server): the HTTP port (version file, installer, bundle manifest and
// bundles, announcement) and the WebSocket endpoint /ws for the WebGL transport.
// A tiny HTTP/1.1 server over TcpListener, one request per connection (Connection: close). It also answers
// proxy-form request lines (GET http://host/path HTTP/1.1), so a client with http_proxy set reaches it.
// /ws: RFC 6455 handshake by hand, then System.Net.WebSockets; server->client text frames carry
// Base64(IV(16) || AES-256-CBC-PKCS7(UTF-8 JSON)) with the key below; client->server frames are plain JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

static partial class Server
{
    public const int HttpPort = 20080;
    const string Base = "http://127.0.0.1:20080";
    const string CryptKey = "3nK9pQ2vX7wL4mR8tY1bC6dF0hJ5sG2a";
    static readonly string[] BundleKeys = { "sharedassets", "TripleChance", "Lucky_Card", "Spin_95_Timer" };

    static string NewerVersion()
    {
        string[] p = Version.Split('.');
        return int.TryParse(p[p.Length - 1], out int last)
            ? string.Join(".", p.Take(p.Length - 1).Append((last + 1).ToString(Inv)))
            : Version + ".1";
    }

    static void HttpConn(TcpClient tc)
    {
        using (tc)
        {
            NetworkStream ns = tc.GetStream();
            ns.ReadTimeout = 10000;
            string head = ReadHead(ns);
            if (head == null) return;
            string[] lines = head.Split("\r\n");
            string[] req = lines[0].Split(' ');
            string method = req[0], target = req.Length > 1 ? req[1] : "/";
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                int slash = target.IndexOf('/', 7);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int q = target.IndexOf('?');
            if (q >= 0) target = target.Substring(0, q);
            var hdr = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string l in lines.Skip(1))
            {
                int c = l.IndexOf(':');
                if (c > 0) hdr[l.Substring(0, c).Trim()] = l.Substring(c + 1).Trim();
            }
            Log("<-", null, "HTTP " + lines[0]);
            if (target == "/ws" && hdr.TryGetValue("Upgrade", out string up) && up.Equals("websocket", StringComparison.OrdinalIgnoreCase))
            {
                ns.ReadTimeout = Timeout.Infinite;
                WebSocketSession(ns, hdr.TryGetValue("Sec-WebSocket-Key", out string key) ? key : "");
                return;
            }
            (int status, string type, byte[] body) = Route(target);
            string reason = status == 200 ? "OK" : "Not Found";
            byte[] h = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type +
                "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            ns.Write(h, 0, h.Length);
            if (method != "HEAD") ns.Write(body, 0, body.Length);
            Log("->", null, "HTTP " + status + " " + target + " (" + body.Length + " bytes)");
        }
    }

    // Reads the request head byte by byte, so nothing after it (WebSocket frames) is consumed.
    static string ReadHead(NetworkStream ns)
    {
        var sb = new StringBuilder();
        try
        {
            while (sb.Length < 16384)
            {
                int b = ns.ReadByte();
                if (b < 0) return null;
                sb.Append((char)b);
                if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")
                    return sb.ToString(0, sb.Length - 4);
            }
        }
        catch (IOException) { }
        return null;
    }

    static (int, string, byte[]) Route(string path)
    {
        const string json = "application/json", text = "text/plain; charset=utf-8";
        if (path == "/version.json")
            return (200, json, Encoding.UTF8.GetBytes(J("latest_version", Update ? NewerVersion() : Version,
                "apk_url", Base + "/installer/update.apk", "exe_url", Base + "/installer/GameSetup.exe").ToString()));
        if (path.StartsWith("/installer/") && path.Length > 11)
        {
            // A small stand-in installer: 64 KiB of text, enough for a visible download progress.
            var sb = new StringBuilder();
            while (sb.Length < 65536) sb.Append("stand-in installer for version " + NewerVersion() + "\n");
            return (200, "application/octet-stream", Encoding.ASCII.GetBytes(sb.ToString()));
        }
        if (path == "/bundles/manifest.json")
        {
            var bundles = new JObject();
            foreach (string k in BundleKeys)
                bundles[k] = J("url", Base + "/bundles/" + k + ".bundle", "version", 1, "hash", "", "doCaching", true);
            return (200, json, Encoding.UTF8.GetBytes(new JObject { ["bundles"] = bundles }.ToString()));
        }
        foreach (string k in BundleKeys)
            if (path == "/bundles/" + k + ".bundle")
                return (200, text, Encoding.UTF8.GetBytes("name: " + k + "\n" + (k == "sharedassets" ? "" : "Assets/Scenes/" + k + ".unity\n")));
        if (path == "/announcement/announcement.txt")
            return (200, text, Encoding.UTF8.GetBytes(Announcement));
        return (404, text, Encoding.UTF8.GetBytes("not found: " + path + "\n"));
    }

    static void WebSocketSession(NetworkStream ns, string key)
    {
        string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
        byte[] h = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n" +
                                           "Sec-WebSocket-Accept: " + accept + "\r\n\r\n");
        ns.Write(h, 0, h.Length);
        using WebSocket ws = WebSocket.CreateFromStream(ns, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.FromSeconds(30) });
        var c = new Conn("ws", s => ws.SendAsync(Encoding.UTF8.GetBytes(Encrypt(s)), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult());
        Connected(c);
        var framer = new Framer();
        var buf = new byte[8192];
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                var ms = new MemoryStream();
                WebSocketReceiveResult r;
                do
                {
                    r = ws.ReceiveAsync(new ArraySegment<byte>(buf), CancellationToken.None).GetAwaiter().GetResult();
                    ms.Write(buf, 0, r.Count);
                } while (!r.EndOfMessage && r.MessageType != WebSocketMessageType.Close);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
                    break;
                }
                foreach (string m in framer.Push(Encoding.UTF8.GetString(ms.ToArray()))) Handle(c, m);
            }
        }
        catch (Exception e) when (e is WebSocketException || e is IOException) { }
        finally { Disconnected(c); }
    }

    public static string Encrypt(string plain)
    {
        using Aes aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(CryptKey);
        aes.GenerateIV();
        byte[] ct = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV, PaddingMode.PKCS7);
        return Convert.ToBase64String(aes.IV.Concat(ct).ToArray());
    }
}
