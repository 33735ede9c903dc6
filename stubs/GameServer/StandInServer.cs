// Stand-in for the game's HTTP server (not available here): in memory, on loopback, dispatching on the `command` query parameter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public class Player
    {
        public string Id, Nickname;
        public int SqlId, UserType, SceneId = 1, Gate, Star, Money, Coin, ActivityPoint, TotalPoint, PvpWeekPoint, PvpPoint;
        public Dictionary<string, int> Tools = new Dictionary<string, int>();
        public Dictionary<int, int> Stars = new Dictionary<int, int>();
        public HashSet<string> Friends = new HashSet<string>();
    }

    public class Mail
    {
        public string To, From, FromNickname;
        public int FromSqlId, Type, Value1, Value2, Value3, Value4;
        public long Time;
    }

    public class StandInServer
    {
        const long MailLife = 7 * 86400;
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Dictionary<string, string[]> shop = new Dictionary<string, string[]>();
        HttpListener listener;
        string baseUrl;
        int nextSqlId = 1;
        long lastMailTime;

        public List<Mail> Mails = new List<Mail>();
        public List<string> Requests = new List<string>();
        public bool EventOpen = true;
        public string Version = "100000";
        string updateUrl;
        public string UpdateUrl { get { return updateUrl ?? baseUrl + "update"; } set { updateUrl = value; } }

        public StandInServer(string shopCsvPath = null)
        {
            if (shopCsvPath == null) return;
            string[] rows = File.ReadAllText(shopCsvPath).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < rows.Length; i++)
            {
                string[] c = rows[i].Split(',');
                if (c.Length > 7 && c[7].Trim() == "tool") shop[c[0].Trim()] = c;
            }
        }

        public Player Find(string id)
        {
            lock (this) return id != null && players.TryGetValue(id, out Player p) ? p : null;
        }

        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            var t = new Thread(Serve) { IsBackground = true };
            t.Start();
            return baseUrl;
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        void Serve()
        {
            HttpListener l = listener;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch { return; }
                try
                {
                    string body;
                    lock (this) body = Handle(ParseQuery(ctx.Request.RawUrl));
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception e) { Console.Error.WriteLine(e); try { ctx.Response.Abort(); } catch { } }
            }
        }

        static Dictionary<string, string> ParseQuery(string rawUrl)
        {
            var q = new Dictionary<string, string>();
            int at = rawUrl.IndexOf('?');
            if (at < 0) return q;
            if (rawUrl.All(ch => ch <= 0xFF)) rawUrl = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(rawUrl)); // raw UTF-8 bytes arrive as Latin-1
            foreach (string part in rawUrl.Substring(at + 1).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) q[Uri.UnescapeDataString(part.Substring(0, eq))] = Uri.UnescapeDataString(part.Substring(eq + 1));
            }
            return q;
        }

        static JsonData Obj(params object[] kv)
        {
            var d = new JsonData();
            d.SetJsonType(JsonType.Object);
            for (int i = 0; i < kv.Length; i += 2)
            {
                object v = kv[i + 1];
                d[(string)kv[i]] = v is JsonData j ? j : v is int n ? new JsonData(n) : v is long l ? new JsonData(l) : new JsonData(v as string ?? "");
            }
            return d;
        }

        static JsonData Arr(IEnumerable<JsonData> items)
        {
            var a = new JsonData();
            a.SetJsonType(JsonType.Array);
            foreach (JsonData i in items) a.Add(i);
            return a;
        }

        static string Answer(int code, JsonData param = null)
        {
            JsonData d = Obj("code", code);
            if (param != null) d["param"] = param;
            return d.ToJson();
        }

        static string Ok(JsonData param = null) { return Answer(0, param); }
        static string Refuse() { return Answer(1); }

        static JsonData LoginInfo(Player p)
        {
            return Obj("nickname", p.Nickname, "sqlid", p.SqlId, "user_type", p.UserType, "sceneid", p.SceneId, "gate", p.Gate,
                "star", p.Star, "activitypoint", p.ActivityPoint, "pvpweekpoint", p.PvpWeekPoint, "pvppoint", p.PvpPoint);
        }

        static JsonData PublicInfo(Player p, bool withActivity)
        {
            JsonData d = Obj("id", p.Id, "nickname", p.Nickname, "sqlid", p.SqlId, "gate", p.Gate, "star", p.Star,
                "pvpweekpoint", p.PvpWeekPoint, "pvppoint", p.PvpPoint);
            if (withActivity) d["activitypoint"] = p.ActivityPoint;
            return d;
        }

        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        void SendMail(Player from, Player to, int type, int value2)
        {
            lastMailTime = Math.Max(Now(), lastMailTime + 1);
            Mails.Add(new Mail { To = to.Id, From = from.Id, FromNickname = from.Nickname, FromSqlId = from.SqlId, Type = type,
                Value1 = from.SqlId, Value2 = value2, Time = lastMailTime });
        }

        string Handle(Dictionary<string, string> q)
        {
            Func<string, string> S = k => q.TryGetValue(k, out string v) ? v : null;
            Func<string, int> I = k => int.TryParse(S(k), out int v) ? v : 0;
            string cmd = S("command");
            if (cmd == null) return Obj("province", "local", "city", "local").ToJson();
            Requests.Add(cmd);
            Player me = Find(S("id")), friend = Find(S("friendid"));
            switch (cmd)
            {
                case "1":
                    if (S("id") == null || me != null) return Refuse();
                    me = new Player { Id = S("id"), Nickname = S("nickname") ?? "", SqlId = nextSqlId++, UserType = I("usertype") };
                    players[me.Id] = me;
                    return Ok(LoginInfo(me));
                case "52": return EventOpen ? Ok() : Refuse();
                case "103": return friend == null ? Refuse() : Ok(PublicInfo(friend, false));
                case "10000": return Ok(Obj("version", Version, "update_url", UpdateUrl));
            }
            if (me == null) return Refuse();
            switch (cmd)
            {
                case "0": return Ok(LoginInfo(me));
                case "2": me.SceneId = I("newsceneid"); return Ok();
                case "3":
                    me.ActivityPoint += I("activitypoint");
                    me.TotalPoint += I("activitypoint");
                    return Ok(Obj("activitypoint", me.ActivityPoint, "totalpoint", me.TotalPoint));
                case "50": return Ok(Obj("gate", me.Gate, "star", me.Star, "money", me.Money, "coin", me.Coin));
                case "51": me.Money = I("money"); me.Coin = I("coin"); return Ok();
                case "100":
                    int scene = I("sceneid");
                    return Ok(Arr(players.Values.Where(p => p != me && p.SceneId == scene).Select(p => PublicInfo(p, false))));
                case "101":
                    if (friend == null || friend == me || me.Friends.Contains(friend.Id)) return Refuse();
                    SendMail(me, friend, 3, 0);
                    return Ok();
                case "102":
                    if (friend == null || !me.Friends.Remove(friend.Id)) return Refuse();
                    friend.Friends.Remove(me.Id);
                    return Ok();
                case "104": return Ok(Arr(me.Friends.Select(f => PublicInfo(players[f], true))));
                case "105": case "106": case "107":
                    if (friend == null) return Refuse();
                    SendMail(me, friend, cmd == "105" ? 1 : cmd == "106" ? 2 : 4, I(cmd == "107" ? "gate" : "sprint"));
                    return Ok();
                case "500":
                    long now = Now();
                    Mails.RemoveAll(m => m.Time + MailLife <= now);
                    return Ok(Arr(Mails.Where(m => m.To == me.Id).Select(m => Obj("friendid", m.From, "nickname", m.FromNickname,
                        "mailtype", m.Type, "value1", m.Value1, "value2", m.Value2, "value3", m.Value3, "value4", m.Value4,
                        "time", m.Time, "lefttime", Math.Min(MailLife, m.Time + MailLife - now)))));
                case "501":
                    Mail mail = Mails.FirstOrDefault(m => m.To == me.Id && m.From == S("friendid") && m.Type == I("mailtype") && m.Time == I("time"));
                    if (mail == null) return Refuse();
                    Mails.Remove(mail);
                    if (mail.Type == 3 && I("back") == 0 && friend != null && friend != me)
                    {
                        me.Friends.Add(friend.Id);
                        friend.Friends.Add(me.Id);
                    }
                    return Ok();
                case "200":
                    return Ok(Obj("gate", I("gate"), "star", me.Stars.TryGetValue(I("gate"), out int star) ? star : 0));
                case "201":
                    return Ok(Arr(me.Stars.Where(g => g.Value > 0 && g.Key >= I("startgate") && g.Key <= I("endgate"))
                        .OrderBy(g => g.Key).Select(g => Obj("gate", g.Key, "star", g.Value))));
                case "202":
                    int gate = I("gate");
                    me.Stars[gate] = Math.Max(I("star"), me.Stars.TryGetValue(gate, out int old) ? old : 0);
                    me.Gate = me.Stars.Where(g => g.Value > 0).Select(g => g.Key).DefaultIfEmpty(0).Max();
                    me.Star = me.Stars.Values.Sum();
                    return Ok(Obj("maxgate", me.Gate, "sumstar", me.Star));
                case "300": return Ok(Arr(me.Tools.Select(t => Obj("itemid", t.Key, "itemnum", t.Value))));
                case "301":
                    int num = I("num");
                    if (num <= 0 || !shop.TryGetValue(S("shopid") ?? "", out string[] row)) return Refuse();
                    int cost = int.Parse(row[6].Trim()) * num;
                    if (me.Money < cost) return Refuse();
                    string item = row[2].Trim();
                    me.Money -= cost;
                    me.Tools[item] = (me.Tools.TryGetValue(item, out int have) ? have : 0) + int.Parse(row[4].Trim()) * num;
                    return Ok(Obj("money", me.Money, "itemid", item, "itemnum", me.Tools[item]));
                case "302":
                    string used = S("itemid") ?? "";
                    int left = Math.Max(0, (me.Tools.TryGetValue(used, out int cur) ? cur : 0) - I("itemnum"));
                    me.Tools[used] = left;
                    return Ok(Obj("itemid", used, "itemnum", left));
                case "303": me.Tools[S("itemid") ?? ""] = I("itemnum"); return Ok();
            }
            return Refuse();
        }

        public static void Main(string[] args)
        {
            int port = 0;
            string shopFile = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--shop") shopFile = args[++i];
            }
            Console.WriteLine(new StandInServer(shopFile).Start(port));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
