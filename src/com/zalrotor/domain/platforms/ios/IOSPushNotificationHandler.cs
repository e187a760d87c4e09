/*
 * Registers for iOS alert, badge and sound notifications when added, forwards Firebase messages to
 * PushController and polls each frame for the device token. Once the token appears it is passed on
 * as lowercase hex, stored notifications are cleared and the badge is reset, after which polling
 * stops.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;

using com.zalrotor.domain.domain.push;
using Firebase.Messaging;

namespace com.zalrotor.domain.platforms.ios
{
    public class IOSPushNotificationHandler : MonoBehaviour
    {
        private bool waitingForToken;

        private void Awake() {

            NotificationServices.RegisterForNotifications(NotificationType.Alert |
                NotificationType.Badge | NotificationType.Sound);

            waitingForToken = true;

            FirebaseMessaging.MessageReceived += OnMessageReceived;
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e) {

            PushController.ME.onMessageReceived(e.Message);
            com.zalrotor.domain.platforms.PlatformCom.MEE.clearBadgeIcon();
        }

        private void Update() {
            if (!this.waitingForToken)
                return;

            byte[] pushToken = NotificationServices.deviceToken;

            if (null == pushToken)
                return;

            // BitConverter gives dash-separated hex; removing the dashes and lowering turns bytes
            // {0x0A, 0xFF} into "0aff".
            PushController.ME.onTokenReceived(true, System.BitConverter.ToString(pushToken).Replace("-", "").ToLower());
            NotificationServices.ClearRemoteNotifications();
            NotificationServices.ClearLocalNotifications();
            com.zalrotor.domain.platforms.PlatformCom.MEE.clearBadgeIcon();
            this.waitingForToken = false;
        }
    }

    /// <summary>
    /// Marker attribute that stores nothing; IOSNativeHandler puts it on its native callback.
    /// </summary>
    public sealed class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type)
        {
        }
    }
}
