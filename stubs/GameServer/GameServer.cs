// Stand-in for the game's server: a plain replacement so the game's code can create an account,
// log in and keep its gems, save, transfer code, stage unlocks, mail and gifts on this machine.
// It speaks the protocol of the client's Server_* classes (HeroCode-encoded, '#'-framed) on
// 127.0.0.1 and keeps every account in a JSON state file. It cannot check a store signature, so
// in-app purchases (BO8b, GO3g) are refused. It also answers a plain HTTP GET on the same port,
// so the game's connectivity check can be pointed at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

public class StoreGood { public string Type { get; set; } public string Id { get; set; } public int Price { get; set; } public string Title { get; set; } public string Gift { get; set; } }

/// <summary>One mail or gift: Reward is ';'-joined reward codes ("" = none). Gifts stay claimable until Claimed.</summary>
public class Letter
{
    public string Id { get; set; }
    public string Who { get; set; } = "";
    public string Title { get; set; } = "";
    public string Content { get; set; } = "";
    public string Reward { get; set; } = "";
    public string Date { get; set; }
    public bool Delivered { get; set; }
    public bool Claimed { get; set; }
}

public class Account
{
    public string Key { get; set; }
    public string Mail { get; set; }
    public string Device { get; set; }
    public string Platform { get; set; }
    /// <summary>Set only by the operator: "" or "L12".."L17" (answers 192..197 to LI8l).</summary>
    public string Lock { get; set; } = "";
    public string AppVersion { get; set; }
    public int Gems { get; set; }
    public string Data { get; set; }
    public string Hero { get; set; }
    public string TransferCode { get; set; }
    public string Tcv { get; set; } = "0";
    /// <summary>The stage unlock packages, in the order bought.</summary>
    public List<string> Stages { get; set; } = new();
    public List<Letter> MailQueue { get; set; } = new();
    public List<Letter> GiftQueue { get; set; } = new();
    public List<string> Reports { get; set; } = new();
    /// <summary>EID -> how many times this account has used it (OZ5o).</summary>
    public Dictionary<string, int> EventUses { get; set; } = new();
}

public class ServerState
{
    /// <summary>IZ1i answers F (and AZ9a 004) for a lower app version; "" accepts every version.</summary>
    public string MinAppVersion { get; set; } = "";
    /// <summary>Domain of invented mails; "herog" makes them "not real" for the client.</summary>
    public string NewMailDomain { get; set; } = "herog";
    public int StartGems { get; set; }
    public int NextId { get; set; } = 1;
    public List<StoreGood> Store { get; set; } = new()
    {
        new StoreGood { Type = "H", Id = "Item_Money", Price = 30, Title = "Money", Gift = "H_1000" },
        new StoreGood { Type = "H", Id = "Item_Badge", Price = 50, Title = "Badge", Gift = "I_10" },
    };
    /// <summary>EID -> the gem change of each use in turn for OZ5o (positive rewards, negative
    /// costs): an account's n-th use takes the n-th, and the last one stays for later uses.</summary>
    public Dictionary<string, List<int>> Events { get; set; } = new();
    public List<Account> Accounts { get; set; } = new();
}

public static class GameServer
{
    static ServerState S;
    static string StatePath;
    static bool Quiet;
    static DateTime Stamp;
    static readonly object Gate = new();
    static readonly FWandHW FH = new();
    static readonly JsonSerializerOptions Json = new()
    {
        WriteIndented = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase, PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };
    static readonly HashSet<string> ReadOnly = new() { "T_Hi", "T_T", "IZ1i", "BZ8b", "HZ2h", "GI3g", "LI8l", "JZ0j", "MI7m", "MO7m", "BO8b", "GO3g", "CZ7c", "BI8b" };

    public static int Main(string[] args)
    {
        StatePath = Environment.GetEnvironmentVariable("GAME_SERVER_STATE") ?? "server-state.json";
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "16800";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--state" && i + 1 < args.Length) StatePath = args[++i];
            else if (args[i] == "--port" && i + 1 < args.Length) port = args[++i];
            else if (args[i] == "--quiet") Quiet = true;
            else { Console.Error.WriteLine("usage: GameServer [--state FILE] [--port N] [--quiet]  (env GAME_SERVER_STATE, GAME_SERVER_PORT)"); return 2; }
        }
        StatePath = Path.GetFullPath(StatePath);
        new UnityEngine.GameObject("HeroCode").AddComponent<HeroCode>();
        Load();
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
        listener.Start();
        Console.WriteLine("game server stand-in on 127.0.0.1:" + port + ", state " + StatePath);
        int count = 0;
        while (true)
        {
            TcpClient c = listener.AcceptTcpClient();
            int no = ++count;
            _ = Task.Run(() => Serve(c, no));
        }
    }

    static void Load()
    {
        S = File.Exists(StatePath) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(StatePath), Json) : new ServerState();
        S.Store = (S.Store ?? new()).Where(g => Plain(g.Type) && Plain(g.Id)).ToList();
        S.Events ??= new();
        S.Accounts ??= new();
        foreach (var a in S.Accounts)
        {
            a.Stages ??= new(); a.MailQueue ??= new(); a.GiftQueue ??= new(); a.Reports ??= new(); a.EventUses ??= new();
            foreach (var l in a.MailQueue.Concat(a.GiftQueue)) if (string.IsNullOrEmpty(l.Id)) l.Id = NewId();
        }
        Save();
    }

    static void Save()
    {
        File.WriteAllText(StatePath + ".tmp", JsonSerializer.Serialize(S, Json));
        File.Move(StatePath + ".tmp", StatePath, true);
        Stamp = File.GetLastWriteTimeUtc(StatePath);
    }

    // ---- connection: '#'-framed requests, or one plain HTTP GET/HEAD --------------------------
    static async Task Serve(TcpClient c, int no)
    {
        using var _ = c;
        var ns = c.GetStream();
        var buf = new byte[8192];
        var sb = new StringBuilder();
        bool? http = null;
        while (true)
        {
            int n;
            try { n = await ns.ReadAsync(buf, 0, buf.Length); } catch { break; }
            if (n <= 0) break;
            sb.Append(Encoding.Latin1.GetString(buf, 0, n));
            string s = sb.ToString();
            http ??= Sniff(s);
            if (http == null) continue;
            if (http == true)
            {
                if (!s.Contains("\r\n\r\n") && !s.Contains("\n\n")) continue;
                bool head = s.StartsWith("HEAD ");
                Log("#" + no + " HTTP " + s.Split('\n')[0].Trim() + " -> 200");
                await ns.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 3\r\nConnection: close\r\n\r\n" + (head ? "" : "OK\n")));
                break;
            }
            int i;
            while ((i = s.IndexOf('#')) >= 0)
            {
                string msg = s.Substring(0, i);
                s = s.Substring(i + 1);
                if (msg.Length == 0) continue;
                string reply;
                lock (Gate) reply = Process(msg, no);
                if (reply != null)
                    try { await ns.WriteAsync(Encoding.ASCII.GetBytes(reply)); } catch { return; }
            }
            sb.Clear().Append(s);
        }
    }

    /// <summary>HTTP if a GET/HEAD line ends before any '#'; game messages never hold a newline.</summary>
    static bool? Sniff(string s)
    {
        if (s.StartsWith("GET ") || s.StartsWith("HEAD "))
        {
            int h = s.IndexOf('#'), nl = s.IndexOf('\n');
            if (nl >= 0 && (h < 0 || nl < h)) return true;
            return h >= 0 ? false : null;
        }
        return "GET ".StartsWith(s) || "HEAD ".StartsWith(s) ? null : false;
    }

    /// <summary>One request, Encode(Encode(cmd) ":" Encode(payload)), to one wire reply or null.</summary>
    static string Process(string msg, int no)
    {
        if (File.GetLastWriteTimeUtc(StatePath) != Stamp)  // the operator edited the file
            try { Load(); Log("state file reloaded"); } catch (Exception e) { Log("state file not reloaded: " + e.Message); Stamp = File.GetLastWriteTimeUtc(StatePath); }
        string outer = HeroCode.Decode(msg);
        if (outer.Length == 0) { Log("#" + no + " undecodable message dropped"); return null; }
        int c = outer.IndexOf(':');
        string cmd = HeroCode.Decode(c < 0 ? outer : outer.Substring(0, c));
        string payload = c < 0 ? "" : HeroCode.Decode(outer.Substring(c + 1));
        string code, value;
        try { (code, value) = Handle(cmd, payload); if (!ReadOnly.Contains(cmd)) Save(); }
        catch (Exception e) { Log("#" + no + " " + cmd + " failed: " + e.Message); return null; }
        Log("#" + no + " " + cmd + " " + Short(payload) + " -> " + (code == null ? "(no reply)" : code + (value == null ? "" : ":" + Short(value))));
        if (code == null) return null;
        return HeroCode.Encode(value == null ? HeroCode.Encode(code) : HeroCode.Encode(code) + ":" + HeroCode.Encode(value)) + "#";
    }

    // ---- requests -----------------------------------------------------------------------------
    /// <summary>Returns (reply code, value): value null = bare code, code null = no reply.</summary>
    static (string, string) Handle(string cmd, string payload)
    {
        var f = new Dictionary<string, string>();
        foreach (string p in payload.Split(';'))
        {
            int g = p.IndexOf('>');
            if (g >= 0) f[p.Substring(0, g)] = p.Substring(g + 1);
        }
        string V(string k) => f.TryGetValue(k, out var v) ? v : "";
        Account a = Find(V("Key"));
        switch (cmd)
        {
            case "T_Hi": return ("Hi", null);
            case "T_T": return ("T_T", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            case "IZ1i": return V("Ver") == "" ? ("142", null) : ("141", VersionOk(V("Ver")) ? "T" : "F");
            case "AZ9a":
            {
                if (V("Ver") == "" || V("P") == "") return ("002", null);
                if (!VersionOk(V("Ver"))) return ("004", null);
                string key;
                do key = Rand("0123456789abcdef", 16); while (S.Accounts.Any(x => x.Key == key));
                var n = new Account { Key = key, Mail = "p" + key.Substring(0, 10) + "@" + S.NewMailDomain, Platform = V("P"), AppVersion = V("Ver"), Gems = S.StartGems };
                S.Accounts.Add(n);
                return ("001", "Mail>" + n.Mail + ";Key>" + n.Key);
            }
            case "AI9a":
                if (a == null) return ("012", null);
                if (!Eq(a.Mail, V("Name"))) return ("012", null);
                return LockNo(a) >= 13 ? ("01" + LockNo(a) % 10, null) : ("011", null);
            case "AO9a":
                if (a == null || !Eq(a.Mail, V("Old"))) return ("022", null);
                if (!RealMail(V("New"))) return ("024", null);
                if (S.Accounts.Any(x => x != a && Eq(x.Mail, V("New")))) return ("023", null);
                a.Mail = V("New");
                return ("021", null);
            case "KZ9k":
                if (a == null) return ("172", null);
                if (V("ID") == "" || V("P") == "") return ("173", null);
                a.Device = V("ID"); a.Platform = V("P");
                return ("171", null);
            case "LI8l": { int l = LockOf(V("Mail"), V("ID")); return l >= 12 ? ("19" + l % 10, null) : ("191", null); }
            case "JZ0j": return LockOf(V("Mail"), V("ID")) >= 13 ? ("161", null) : ("162", null);
            case "BZ8b": return a == null ? ("032", null) : ("031", a.Gems.ToString());
            case "DZ6d":
                if (a == null) return ("062", null);
                if (V("Data") == "") return ("063", null);
                a.Data = V("Data"); a.Hero = V("Hero");
                return ("061", null);
            case "EZ5e":
            {
                if (a == null) return ("072", null);
                var q = a.MailQueue.Where(m => !m.Delivered).ToList();
                string v = "BM>0;M>" + Ids(q);
                if (q.Count > 0) v += ";L>" + string.Join("@", q.Select(m => Entry(m, m.Date ?? (m.Date = DateText()))));
                return ("071", v);
            }
            case "EI5e":
                foreach (var m in Acked(a?.MailQueue, V("M"))) { m.Delivered = true; a.Gems += GemsIn(m.Reward); }
                return (null, null);
            case "NZ6n":
            {
                if (a == null) return ("232", null);
                var q = a.GiftQueue.Where(g => !g.Delivered && !g.Claimed).ToList();
                string v = "G>" + Ids(q);
                if (q.Count > 0) v += ";L>" + string.Join("@", q.Select(g => Entry(g, g.Id)));
                return ("231", v);
            }
            case "NI6n":
                foreach (var g in Acked(a?.GiftQueue, V("G"))) g.Delivered = true;
                return (null, null);
            case "NO6n":
            {
                if (a == null) return ("252", null);
                var g = a.GiftQueue.Find(x => x.Id == V("DateNum"));
                if (g == null) return ("254", null);
                if (g.Claimed) return ("253", null);
                g.Claimed = true;
                a.Gems += GemsIn(g.Reward);
                return ("251", null);
            }
            case "FZ4f":
                if (a == null) return ("092", null);
                if (!Eq(a.Mail, V("Mail")) || !RealMail(a.Mail)) return ("093", null);
                if (string.IsNullOrEmpty(a.TransferCode))
                {
                    string code;
                    do code = Rand("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 9); while (S.Accounts.Any(x => x.TransferCode == code));
                    a.TransferCode = code;
                }
                return ("091", a.TransferCode);
            case "FI4f":
            {
                // The account keeps its key; the raised TCV makes the old device, which holds a transfer
                // code, wipe itself at its next login (HZ2h).
                var t = V("Code") == "" ? null : S.Accounts.Find(x => Eq(x.TransferCode, V("Code")));
                if (t == null) return ("102", null);
                if (!Eq(t.Mail, V("Mail"))) return ("104", null);
                if (string.IsNullOrEmpty(t.Data)) return ("103", null);
                t.TransferCode = null;
                t.Tcv = ((int.TryParse(t.Tcv, out int n) ? n : 0) + 1).ToString();
                return ("101", "Key>" + t.Key + ";Data>" + t.Data + ";TCV>" + t.Tcv);
            }
            case "HZ2h": return a == null ? ("132", null) : ("131", a.Tcv ?? "0");
            case "GZ3g":
                if (a == null) return ("112", null);
                if (!Plain(V("Stage")) || V("Stage").Contains(',')) return ("113", null);
                if (a.Stages.Contains(V("Stage"))) return ("114", null);
                a.Stages.Add(V("Stage"));
                return ("111", null);
            case "GI3g": return a == null ? ("122", null) : ("121", a.Stages.Count == 0 ? "NULL" : string.Join(",", a.Stages));
            case "MI7m":
                if (S.Store.Count == 0) return ("211", "H>NULL");
                return ("211", string.Join(";", S.Store.GroupBy(g => g.Type).Select(t => t.Key + ">" + string.Join("@", t.Select(g => g.Id + "&" + g.Price)))));
            case "MO7m":
            {
                var g = S.Store.Find(x => x.Id == V("Item"));
                if (g == null) return ("223", null);
                return g.Type.Substring(0, 1) == V("Sort") ? ("221", g.Price.ToString()) : ("224", null);
            }
            case "MZ7m":
            {
                if (a == null) return ("202", null);
                var g = S.Store.Find(x => x.Id == V("Item"));
                if (g == null || string.IsNullOrEmpty(g.Gift)) return ("206", null);
                if (a.Gems < g.Price) return ("204", null);
                a.Gems -= g.Price;
                a.GiftQueue.Add(new Letter { Id = NewId(), Who = "Store", Title = g.Title ?? g.Id, Reward = g.Gift, Date = DateText() });
                return ("201", null);
            }
            case "OZ5o":
            {
                if (a == null) return ("262", null);
                if (!S.Events.TryGetValue(V("EID"), out var changes) || changes.Count == 0) return ("263", null);
                a.EventUses.TryGetValue(V("EID"), out int used);
                int d = changes[Math.Min(used, changes.Count - 1)];
                if (a.Gems + d < 0) return ("266", null);
                a.Gems += d;
                a.EventUses[V("EID")] = used + 1;
                return ("261", d.ToString());
            }
            // Purchases cannot be verified without the store's key: refused, and the SKU is handed
            // back so the client consumes it.
            case "BO8b": return Sku(V("PD")) == "" ? ("152", null) : ("153", Sku(V("PD")));
            case "GO3g": return Sku(V("PD")) == "" ? ("182", null) : ("183", Sku(V("PD")));
            case "Over":
            {
                int k = payload.IndexOf(':');
                Find(k < 0 ? "" : payload.Substring(0, k))?.Reports.Add(DateText() + " " + payload.Substring(k + 1));
                return (null, null);
            }
            case "CZ7c": return a == null ? ("052", null) : ("051", a.AppVersion ?? "");
            case "BI8b": return ("042", null);  // the client may not set its own gems
            default: return (null, null);
        }
    }

    // ---- helpers ------------------------------------------------------------------------------
    static Account Find(string key) => key == "" ? null : S.Accounts.Find(x => x.Key == key);
    static bool Eq(string x, string y) => string.Equals(x ?? "", y ?? "", StringComparison.OrdinalIgnoreCase);
    static bool Plain(string s) => !string.IsNullOrEmpty(s) && s.IndexOfAny(";>@&:#".ToCharArray()) < 0;
    static bool RealMail(string m)
    {
        int at = m.IndexOf('@');
        return Plain(m.Replace("@", "")) && at > 0 && at == m.LastIndexOf('@') && at < m.Length - 1
            && !m.Any(char.IsWhiteSpace) && !m.EndsWith("@herog", StringComparison.OrdinalIgnoreCase);
    }
    static int LockNo(Account a) => a.Lock != null && a.Lock.Length == 3 && a.Lock[0] == 'L' && int.TryParse(a.Lock.Substring(1), out int n) && n >= 12 && n <= 17 ? n : 0;
    /// <summary>The strongest lock of the accounts with this mail or device ("NULL" = not given).</summary>
    static int LockOf(string mail, string id) => S.Accounts
        .Where(x => (mail != "" && mail != "NULL" && Eq(x.Mail, mail)) || (id != "" && id != "NULL" && x.Device == id))
        .Select(LockNo).DefaultIfEmpty(0).Max();
    static bool VersionOk(string ver)
    {
        if (string.IsNullOrEmpty(S.MinAppVersion)) return true;
        return Version.TryParse(ver, out var v) && Version.TryParse(S.MinAppVersion, out var min) ? v >= min : string.CompareOrdinal(ver, S.MinAppVersion) >= 0;
    }
    static string Ids(List<Letter> q) => q.Count == 0 ? "0" : string.Join(",", q.Select(l => l.Id));
    static IEnumerable<Letter> Acked(List<Letter> q, string ids) => q == null ? Enumerable.Empty<Letter>() : q.Where(l => !l.Delivered && ids.Split(',').Contains(l.Id)).ToList();
    /// <summary>who&amp;title&amp;content&amp;Encode(rewards or NULL)&amp;last, text made full-width so separators survive.</summary>
    static string Entry(Letter l, string last) =>
        FH.HWToFW(l.Who ?? "") + "&" + FH.HWToFW(l.Title ?? "") + "&" + FH.HWToFW(l.Content ?? "") + "&"
        + HeroCode.Encode(string.IsNullOrEmpty(l.Reward) ? "NULL" : l.Reward) + "&" + FH.HWToFW(last);
    /// <summary>Gems carried by Gem_n codes; the client only shows them and then asks BZ8b.</summary>
    static int GemsIn(string reward) => (reward ?? "").Split(';').Where(r => r.StartsWith("Gem_"))
        .Sum(r => int.TryParse(r.Substring(4).Split(',')[0], out int n) ? n : 0);
    static string Sku(string pd)
    {
        try { using var doc = JsonDocument.Parse(HeroCode.Decode(pd)); return doc.RootElement.GetProperty("productId").GetString() ?? ""; }
        catch { return ""; }
    }
    static string NewId() => (S.NextId++).ToString();
    static string DateText() { var d = DateTime.Now; return d.Year + "-" + d.Month + "-" + d.Day + " " + d.Hour + ":" + d.Minute; }
    static string Rand(string chars, int n) => new string(Enumerable.Range(0, n).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
    static string Short(string s) => s.Length <= 100 ? s : s.Substring(0, 100) + "...(" + s.Length + ")";
    static void Log(string s) { if (!Quiet) Console.WriteLine(s); }
}
