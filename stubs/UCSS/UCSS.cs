// Stands in for the UCSS client (Unity Client Server Solution): the Ucss.UCSS service registry with its AMF
// protocol, requests and the remote-class alias map. Never declare a namespace named UCSS (it hides Ucss.UCSS).
// DoRequest writes the method and its arguments as AMF3 and POSTs them to the service url, with scheme, host and
// port replaced by the setting ZENMERIA_SERVER (no other host is ever called); the reply body is one AMF3 value.
// The reply is read and the callbacks run on the main thread, handed over by the player loop (PlayerLoop.Await).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using AMF;
using UnityEngine;

namespace Ucss
{
    public enum UCSSprotocols { AMF }

    public static class UCSSservices
    {
        public const string DEFAULT = "default";
    }

    public class AMFProtocol
    {
        public enum AMFVERSION { AMF0, AMF3 }

        public AMFVERSION version = AMFVERSION.AMF3;
        public readonly string name;
        public readonly string url;
        /// <summary>Requests sent and not yet answered or removed, by transaction id.</summary>
        public readonly Dictionary<string, AMFRequest> transactions = new Dictionary<string, AMFRequest>();

        public AMFProtocol(string name, string url) { this.name = name; this.url = url; }
    }

    public class AMFRequest
    {
        static int lastId;

        public readonly string method;
        public readonly List<object> args;
        public string transactionId;
        public Action<object, string> successCallback;
        public Action<string, string> onError;
        public Action<string> onTimeOut;

        public AMFRequest(string method, List<object> args)
        {
            this.method = method;
            this.args = args;
            transactionId = "t" + System.Threading.Interlocked.Increment(ref lastId);
        }
    }

    public class UCSS
    {
        static readonly Dictionary<string, AMFProtocol> protocols = new Dictionary<string, AMFProtocol>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Dictionary<string, Type> aliasToType = new Dictionary<string, Type>();
        readonly Dictionary<Type, string> typeToAlias = new Dictionary<Type, string>();

        public static readonly UCSS Instance = new UCSS();

        public static void InitService(UCSSprotocols protocol, string name, string url, Action onInited, Action<string, string> onError)
        {
            protocols[name] = new AMFProtocol(name, url);
            onInited?.Invoke();
        }

        public static object GetInitedProtocol(string name) => protocols.TryGetValue(name, out var p) ? p : null;

        public static void DoRequest(string name, AMFRequest request)
        {
            if (!protocols.TryGetValue(name, out var p))
            {
                request.onError?.Invoke("service not inited: " + name, request.transactionId);
                return;
            }
            p.transactions[request.transactionId] = request;
            var body = new MemoryStream();
            var output = new Amf3Writer(body, Instance.AliasOf);
            output.WriteObject(request.method);
            output.WriteObject(request.args);
            var server = Environment.GetEnvironmentVariable("ZENMERIA_SERVER");
            Task<(int status, byte[] body)> task;
            if (string.IsNullOrEmpty(server)) task = Task.FromException<(int, byte[])>(new HttpRequestException("ZENMERIA_SERVER is not set"));
            else
            {
                var s = new Uri(server);
                task = Post(new UriBuilder(p.url) { Scheme = s.Scheme, Host = s.Host, Port = s.Port }.Uri, body.ToArray());
            }
            PlayerLoop.Await(task, () =>
            {
                p.transactions.Remove(request.transactionId);
                // no answer: the server was not reached (handed over after a short timeout of game time) or took too long
                if (task.Exception?.InnerException is TaskCanceledException or HttpRequestException) request.onTimeOut?.Invoke(request.transactionId);
                else if (task.Exception != null) request.onError?.Invoke(task.Exception.InnerException.Message, request.transactionId);
                else if (task.Result.status != 200) request.onError?.Invoke(task.Result.status + " " + Encoding.UTF8.GetString(task.Result.body), request.transactionId);
                else request.successCallback?.Invoke(new Amf3Reader(new MemoryStream(task.Result.body), Instance.Create).ReadObject(), request.transactionId);
            });
        }

        static async Task<(int status, byte[] body)> Post(Uri url, byte[] body)
        {
            using var response = await http.PostAsync(url, new ByteArrayContent(body));
            return ((int)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
        }

        public static void RemoveTransaction(string name, string transactionId)
        {
            if (protocols.TryGetValue(name, out var p)) p.transactions.Remove(transactionId);
        }

        /// <summary>Maps a remote class alias to the type of the given example instance (both ways).</summary>
        public UCSS RegisterAlias(string alias, object example)
        {
            var type = example.GetType();
            aliasToType[alias] = type;
            typeToAlias[type] = alias;
            return this;
        }

        public Type GetTypeForAlias(string alias) => aliasToType.TryGetValue(alias, out var t) ? t : null;

        public string GetAliasForType(Type type) => typeToAlias.TryGetValue(type, out var a) ? a : null;

        string AliasOf(object value)
        {
            for (var t = value.GetType(); t != null; t = t.BaseType)
                if (typeToAlias.TryGetValue(t, out var alias)) return alias;
            return null;
        }

        IExternalizable Create(string alias)
        {
            var type = GetTypeForAlias(alias);
            return type == null ? null : (IExternalizable)Activator.CreateInstance(type, true);
        }
    }
}
