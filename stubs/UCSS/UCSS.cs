// Stands in for the UCSS client (Unity Client Server Solution): the Ucss.UCSS service registry with its AMF
// protocol, requests and the remote-class alias map. Never declare a namespace named UCSS (it hides Ucss.UCSS).
// For now InitService/DoRequest/RemoveTransaction keep their state only; the AMF3 encoding and the HTTP POST
// to {address}/messagebroker/amf come in a later step.
using System;
using System.Collections.Generic;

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
    }
}
