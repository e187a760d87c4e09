// Stand-in for Firebase.Messaging (Firebase Cloud Messaging): no push service here. As the SDK does, each TokenReceived
// handler gets the device's token once it subscribes, and a MessageReceived handler the notification the app was opened
// from: the setting ZENMERIA_PUSH ("FLAG|BODY"), as Android hands it over at launch. Otherwise the events fire only when a
// caller (a test) raises them with RaiseTokenReceived / RaiseMessageReceived.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        static EventHandler<TokenReceivedEventArgs> tokenReceived;
        static EventHandler<MessageReceivedEventArgs> messageReceived;
        static readonly string token = "fcm-" + Guid.NewGuid().ToString("N");
        static string opened = Environment.GetEnvironmentVariable("ZENMERIA_PUSH");

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            // This stub makes a new token on each run and hands it to the handler before add
            // returns. The SDK keeps the device's token and raises it later.
            add { tokenReceived += value; value(null, new TokenReceivedEventArgs(token)); }
            remove { tokenReceived -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add
            {
                messageReceived += value;
                if (opened?.Split('|', 2) is not [var flag, var body]) return;
                opened = null;
                value(null, new MessageReceivedEventArgs(new FirebaseMessage { Notification = new FirebaseNotification { Body = body }, Data = { ["flag"] = flag } }));
            }
            remove { messageReceived -= value; }
        }

        public static void RaiseTokenReceived(string token) =>
            tokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));

        public static void RaiseMessageReceived(FirebaseMessage message) =>
            messageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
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
