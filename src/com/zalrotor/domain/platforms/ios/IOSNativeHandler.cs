/*
 * Bridges managed calls to the iOS native layer and sends native replies back to the listener.
 * initiate must run before the other calls: it wraps this handler in a GCHandle, passes that
 * handle to native code, keeps the helper pointer it gets back and registers a static callback.
 * Native code later hands the same handle to that callback, which recovers the handler and calls
 * its listener's onReply.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

using com.zalrotor.airong.threads;

namespace com.zalrotor.domain.platforms.ios
{
    public class IOSNativeHandler : NativeCom
    {
        private readonly NativeListener listener;
        private IntPtr nativeHelperPtr;

        public IOSNativeHandler(NativeListener listener)
        {
            this.listener = listener;
        }

        public void initiate()
        {
            // The handle keeps this handler reachable for native code, and its pointer is what the
            // callback later receives.
            IntPtr nativeClientPtr = (IntPtr)GCHandle.Alloc(this);
            nativeHelperPtr = IOSNativeExterns.initiateNativeCom(nativeClientPtr);
            IOSNativeExterns.setNativeCallbacks(nativeHelperPtr, didReceiveResponseCallback);
        }

        internal delegate void DidReiceiveResponseCallback(IntPtr nativeClient, string methodName, bool success, string answer);

        [MonoPInvokeCallback(typeof(DidReiceiveResponseCallback))]
        private static void didReceiveResponseCallback(IntPtr nativeClient, string methodName, bool success, string answer)
        {
            IntPtrToNativeHandler(nativeClient).listener.onReply(methodName, success, answer);
        }

        private static IOSNativeHandler IntPtrToNativeHandler(IntPtr nativeClient)
        {
            var target = GCHandle.FromIntPtr(nativeClient).Target;
            return target as IOSNativeHandler;
        }

        public void showDialog(String title, String message, String buttonText)
        {
            IOSNativeExterns.showDialog(nativeHelperPtr, title, message, buttonText);
        }

        public void setHardwareId() {
            IOSNativeExterns.setHardwareId(nativeHelperPtr);
        }

        public void registerNotification()
        {
            // Push registration does not go through native code; it adds a component to the object
            // behind MainThread.component, whose Awake does the registering.
            MainThread.component.gameObject.AddComponent<IOSPushNotificationHandler>();
        }

        public void clearBadgeIcon()
        {
            IOSNativeExterns.clearBadgeIcon(nativeHelperPtr);
        }
    }
}
