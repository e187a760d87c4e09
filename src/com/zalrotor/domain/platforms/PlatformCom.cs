/*
 * Shared front for native platform calls: the constructor asks NativeFactory for a platform
 * client, passing itself as the listener, and starts that client when one exists. Public methods
 * forward to the client or, when the platform has none, log or answer locally, and native replies
 * come back through the abstract onReply that subclasses implement.
 */
using System;
using UnityEngine;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.platforms
{
    public abstract class PlatformCom : NativeListener
    {
        public static PlatformCom MEE;
        public event EventHandler<MessageEventArgs> replyHandler = (d, e) => { };
        private readonly NativeCom client;
        /// <summary>
        /// Nothing in this class resets it, so once a dialog has been shown every later showDialog
        /// returns at once.
        /// </summary>
        public bool dialogOn = false;

        protected PlatformCom()
        {
            client = NativeFactory.GetPlatform(this);
            if (client != null)
                client.initiate();
        }

        public void showDialog(String title, String message, String buttonText) {
            if (this.dialogOn)
                return;

            if (client == null) {
                Utils.log("Platform not supported");
                return;
            }
            
            client.showDialog(title, message, buttonText);
            this.dialogOn = true;
        }

        public void showEmailComposer(String title, String message, String buttonText) {
        }

        public void setHardwareId() {
            // Without a native client the reply is produced at once as a success with an empty
            // answer, so callers still get their onReply.
            if (client != null)
                client.setHardwareId();
            else
                onReply("setHardwareId", true, "");
        }

        public void registerNotification() {
            if (client != null)
                client.registerNotification();
        }

        public void clearBadgeIcon()
        {
            if (client != null)
                client.clearBadgeIcon();
        }

        public abstract void onReply(string methodName, bool success, string answer);
    }
}
