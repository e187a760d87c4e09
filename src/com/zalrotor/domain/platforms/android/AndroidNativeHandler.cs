/*
 * Android implementation of NativeCom. Dialogs and the hardware-id permission go through JNI to a
 * static Java helper class, and push notifications come through Firebase Messaging. Java calls
 * back through an AndroidNativeListener proxy that wraps the NativeListener given at construction,
 * so native replies reach it through onReply. Push tokens and messages are forwarded to
 * PushController.ME.
 */
using System;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.push;
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.zalrotor.domain.platforms.android
{
    public class AndroidNativeHandler : NativeCom
    {
        /// <summary>
        /// Loaded when the handler is constructed; every native call made here is a static call on
        /// this class.
        /// </summary>
        private readonly AndroidJavaObject nativeHandler = new AndroidJavaClass("com.elrilix.androidnativecom.AndroidNativeHandler");
        private readonly AndroidNativeListener listener;

        public AndroidNativeHandler(NativeListener listener)
        {
            this.listener = new AndroidNativeListener(listener);
        }

        public void initiate()
        {
        }

        public void showDialog(string title, string message, string buttonText)
        {
            // The current activity is passed on every call, and both Java references are disposed
            // once the call returns.
            using (var UnityPlayer = new AndroidJavaClass(AndroidNativeListener.UnityActivityClassName))
            {
                using (var currentActivityObject = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    nativeHandler.CallStatic("showDialog",
                        currentActivityObject,
                        listener,
                        title,
                        message,
                        buttonText
                    );
                }
            }
        }

        public void setHardwareId()
        {
            // Below API level 23, Android grants permissions at install time, so success is
            // reported at once through the same listener path a native reply would take.
            if (SdkLevel < 23)
            {
                listener.onAndroidReply("setHardwareId", true, "granted");
                return;
            }

            using (var UnityPlayer = new AndroidJavaClass(AndroidNativeListener.UnityActivityClassName))
            {
                using (var currentActivityObject = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    nativeHandler.CallStatic("grantPermission",
                        currentActivityObject,
                        listener
                    );
                }
            }
        }

        private static int SdkLevel
        {
            get
            {
                // Read through JNI each time the property is used.
                return new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT");
            }
        }

        public void registerNotification()
        {
            // Both branches subscribe the handlers. The asynchronous branch subscribes only after
            // the dependencies are fixed and checked again, and if that second check fails it logs
            // an error and subscribes nothing.
            DependencyStatus dependencyStatus = FirebaseApp.CheckDependencies();
            if (dependencyStatus != DependencyStatus.Available)
            {
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available)
                    {
                        FirebaseMessaging.TokenReceived += OnTokenReceived;
                        FirebaseMessaging.MessageReceived += OnMessageReceived;
                    }
                    else
                    {
                        Utils.logError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                // Each registerNotification call adds the handlers again, so calling it twice
                // delivers every token and message twice.
                FirebaseMessaging.TokenReceived += OnTokenReceived;
                FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
        }

        private void OnTokenReceived(object sender, TokenReceivedEventArgs e) => PushController.ME.onTokenReceived(true, e.Token);
        private void OnMessageReceived(object sender, MessageReceivedEventArgs e) => PushController.ME.onMessageReceived(e.Message);

        public void clearBadgeIcon()
        {
        }
    }
}
