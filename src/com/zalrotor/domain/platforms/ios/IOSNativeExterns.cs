/*
 * Declares the iOS native functions linked into the app itself ("__Internal"), which
 * IOSNativeHandler calls with the helper pointer that initiateNativeCom returns;
 * setNativeCallbacks also takes the static response callback.
 */
using System;
using System.Runtime.InteropServices;

namespace com.zalrotor.domain.platforms.ios
{
    public class IOSNativeExterns
    {

        [DllImport("__Internal")]
        internal static extern IntPtr initiateNativeCom(IntPtr nativeClientPtr);
        [DllImport("__Internal")]
        internal static extern void setNativeCallbacks(IntPtr nativeHelperPtr, IOSNativeHandler.DidReiceiveResponseCallback didReceiveResponseCallback);
        [DllImport("__Internal")]
        internal static extern IntPtr showDialog(IntPtr nativeHelperPtr, string title, string message, string buttonText);
        [DllImport("__Internal")]
        internal static extern IntPtr setHardwareId(IntPtr nativeHelperPtr);
        [DllImport("__Internal")]
        internal static extern IntPtr clearBadgeIcon(IntPtr nativeHelperPtr);
    }
}
