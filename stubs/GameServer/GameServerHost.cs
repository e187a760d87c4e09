// The game server stand-in: listens on 127.0.0.1 only and answers the echo pages (hello.echo, make.echo,
// phone.echo) and the login and engine endpoints (messagebroker/amf: the AMF3 request of a UCSS client, answered by
// one AMF3 DtoList). Start gives its address, to be set as ZENMERIA_SERVER.
using System;
using System.Collections.Generic;
using System.IO;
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
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start(listener);
            return address;
        }

        public static void Stop()
        {
            listener?.Close();
            listener = null;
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
                                groupCode = q["locale"], startupGameIds = "", phoneCountryCode = phoneCodes.GetValueOrDefault(country, "1"), country, remoteLog = false });
                            break;
                        case "/make.echo": body = Encoding.UTF8.GetBytes(context.Request.RemoteEndPoint.Address.ToString()); break;
                        case "/phone.echo": body = JsonSerializer.SerializeToUtf8Bytes(Phone(q["c"] ?? "", q["p"] ?? "")); break;
                        case "/messagebroker/amf": body = Amf(context.Request.InputStream); break;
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
