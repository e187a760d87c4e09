// The game server stand-in: listens on 127.0.0.1 only and answers the echo pages (hello.echo, make.echo,
// phone.echo) and the login and engine endpoints (messagebroker/amf: the AMF3 request of a UCSS client, answered by
// one AMF3 DtoList). Start gives its address, to be set as ZENMERIA_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using AMF;

namespace GameServer
{
    public static class GameServerHost
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, string> phoneCodes = new Dictionary<string, string> { ["BR"] = "55", ["US"] = "1", ["ES"] = "34", ["PT"] = "351", ["MX"] = "52", ["AR"] = "54" };
        static HttpListener listener;

        /// <summary>Flags that each player logs in with, beside their own, while this server runs: a test opens a locked game or
        /// power for its player. Start takes them from the setting ZENMERIA_FLAGS (e.g. "3,3013"); Stop forgets them.</summary>
        public static readonly List<int> granted = new List<int>();

        /// <summary>Coins and powers that a new player starts with: a test gives its player little to spend. Start takes them from
        /// the setting ZENMERIA_STATS ("coins,powers", e.g. "25,1"); Stop puts back 5000 and 50.</summary>
        public static int coins = 5000, powers = 50;

        /// <summary>What the server sends to each player at its first login, one entry a kind: Start takes them from the setting
        /// ZENMERIA_MESSAGES (entries split by ';', fields by '|', e.g. "inbox|News|A new island|https://studio.example/news;fanpage|300");
        /// Stop forgets them.</summary>
        static string[] messages = new string[0];

        /// <summary>Starts listening on the given loopback port (a free one for 0) and gives the address.</summary>
        public static string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var address = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(address + "/");
            listener.Start();
            granted.AddRange((Environment.GetEnvironmentVariable("ZENMERIA_FLAGS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
            if (Environment.GetEnvironmentVariable("ZENMERIA_STATS")?.Split(',') is [var c, var w]) (coins, powers) = (int.Parse(c), int.Parse(w));
            messages = (Environment.GetEnvironmentVariable("ZENMERIA_MESSAGES") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries);
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start(listener);
            return address;
        }

        /// <summary>A test's own hold on the player of a device: blocked (each request of its sessions is answered Blocked but for
        /// the credential requests and hello that connect another account), or timed out for the given seconds (its next hello is
        /// answered Timeout, and the one after it, the reload at the end of the client's countdown, logs in).</summary>
        public static void Hold(string hardwareId, bool blocked, int timeoutSeconds = 0) { lock (gate) Replies.Hold(hardwareId, blocked, timeoutSeconds); }

        /// <summary>A test's own state of the server: down for maintenance (each request is answered so), collecting the devices'
        /// logs (the echo asks for them), at a client version newer than the client's (its welcome comes with the update notice).</summary>
        public static bool maintenance, remoteLog;
        public static int version = 18;

        /// <summary>A test's own messages for the player of a device, pushed with its next welcome, ping or app activation: an inbox
        /// message (its button opens url, or closes it for null), a reverse of coins (none: a notice only), coins for a fan page like.</summary>
        public static void Inbox(string hardwareId, string title, string text, string url) { lock (gate) Replies.Of(hardwareId).inbox.Add(new Ext("ix", 1, 0, title, text, "", url, "https://login.bingo-studio.example/inbox.png")); }
        public static void Reverse(string hardwareId, string text, int coins) { lock (gate) Replies.Of(hardwareId).reverses.Add(new Ext("rs", text, coins > 0 ? Replies.Money(0, 0, coins) : null)); }
        public static void FanpageLike(string hardwareId, int coins) { lock (gate) Replies.Of(hardwareId).fanpageLike = coins; }

        /// <summary>The setting's messages for the player of a device that logs in for the first time, each through the call above
        /// that a test would make: inbox|TITLE|TEXT[|URL], reverse|TEXT[|COINS], fanpage|COINS, maintenance, version|N, blocked,
        /// timeout|SECONDS.</summary>
        internal static void Send(string hardwareId)
        {
            foreach (var message in messages)
                switch (message.Split('|'))
                {
                    case ["inbox", var title, var text, .. var url]: Inbox(hardwareId, title, text, url.FirstOrDefault()); break;
                    case ["reverse", var text, .. var coins]: Reverse(hardwareId, text, coins.Select(int.Parse).FirstOrDefault()); break;
                    case ["fanpage", var coins]: FanpageLike(hardwareId, int.Parse(coins)); break;
                    case ["maintenance"]: maintenance = true; break;
                    case ["version", var number]: version = int.Parse(number); break;
                    case ["blocked"]: Hold(hardwareId, true); break;
                    case ["timeout", var seconds]: Hold(hardwareId, false, int.Parse(seconds)); break;
                }
        }

        /// <summary>For tests: the player of a device, as the server keeps it (feedback, push token, remote log, flags…).</summary>
        public static Player PlayerOf(string hardwareId) { lock (gate) return Replies.Of(hardwareId); }

        public static void Stop()
        {
            listener?.Close();
            listener = null;
            granted.Clear();
            messages = new string[0];
            (coins, powers) = (5000, 50);
            (maintenance, remoteLog, version) = (false, false, 18);
        }

        static void Serve(object state)
        {
            var l = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try { context = l.GetContext(); }
                catch (Exception) { return; } // the listener was closed
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        static void Answer(HttpListenerContext context)
        {
            var q = context.Request.QueryString;
            byte[] body;
            try
            {
                lock (gate)
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/hello.echo":
                            var country = q["country"] ?? "US";
                            body = JsonSerializer.SerializeToUtf8Bytes(new { ip = context.Request.RemoteEndPoint.Address.ToString(), translationCode = q["locale"],
                                groupCode = q["locale"], startupGameIds = "", phoneCountryCode = phoneCodes.GetValueOrDefault(country, "1"), country, remoteLog });
                            break;
                        case "/make.echo": body = Encoding.UTF8.GetBytes(context.Request.RemoteEndPoint.Address.ToString()); break;
                        case "/phone.echo": body = JsonSerializer.SerializeToUtf8Bytes(Phone(q["c"] ?? "", q["p"] ?? "")); break;
                        case "/messagebroker/amf": body = Amf(context.Request.InputStream); break;
                        case "/inbox.png": body = new byte[0]; break; // the inbox messages' image (blank: no art here)
                        default: context.Response.StatusCode = 404; body = Encoding.UTF8.GetBytes("not found"); break;
                    }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] " + e);
                context.Response.StatusCode = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static object Phone(string country, string number)
        {
            var status = !Regex.IsMatch(country + number, @"^\d*$") ? "INVALID_CHARACTER" : !Regex.IsMatch(country, @"^[1-9]\d{0,2}$") ? "INVALID_COUNTRY_CODE"
                : number.Length < 8 ? "TOO_SHORT" : number.Length > 13 ? "TOO_LONG" : "IS_POSSIBLE";
            return new { text = "+" + country + " " + number, status };
        }

        static byte[] Amf(Stream input)
        {
            var request = new MemoryStream();
            input.CopyTo(request);
            request.Position = 0;
            var reader = new Amf3Reader(request, Ext.Create);
            reader.ReadObject();
            var command = (Ext)((List<object>)reader.ReadObject())[0];
            var reply = new MemoryStream();
            new Amf3Writer(reply, o => ((Ext)o).alias).WriteObject(new Ext("x", Replies.Answer((Ext)command[0], (Ext)command[1])));
            return reply.ToArray();
        }
    }
}
