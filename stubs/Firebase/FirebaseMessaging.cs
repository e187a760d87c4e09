// Stand-in for Firebase.Messaging (Firebase Cloud Messaging): no push service here; the events fire only when
// a caller (a test) raises them with RaiseTokenReceived / RaiseMessageReceived.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void RaiseTokenReceived(string token) =>
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));

        public static void RaiseMessageReceived(FirebaseMessage message) =>
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; private set; }
    }

    public sealed class FirebaseMessage
    {
        public FirebaseNotification Notification { get; set; }
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public sealed class FirebaseNotification
    {
        public string Body { get; set; }
    }
}
