/*
 * Proxy that implements the Java interface named by AndroidListenerClassName. When Java calls
 * onAndroidReply, the method name, success flag and answer are passed unchanged to the wrapped
 * NativeListener's onReply. AndroidNativeHandler also calls onAndroidReply directly to report
 * replies without a native round trip.
 */
using UnityEngine;

namespace com.zalrotor.domain.platforms.android
{
    public class AndroidNativeListener : AndroidJavaProxy
    {
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";
        public const string AndroidNativeClassName = "com.elrilix.androidnativecom.AndroidNativeHandler";
        public const string AndroidListenerClassName = "com.elrilix.androidnativecom.NativeListener";

        private readonly NativeListener listener;

        internal AndroidNativeListener(NativeListener listener) : base(AndroidListenerClassName)
        {
            this.listener = listener;
        }

        public void onAndroidReply(string methodName, bool success, string answer)
        {
            listener.onReply(methodName, success, answer);
        }
    }
}
