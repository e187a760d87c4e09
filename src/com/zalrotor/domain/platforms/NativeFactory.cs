/*
 * Picks the native bridge for the running platform: Android and iPhone each get a handler wired to
 * the given listener, and every other platform, WebGL included, gets null.
 */
using UnityEngine;

namespace com.zalrotor.domain.platforms
{
    class NativeFactory
    {
        internal static NativeCom GetPlatform(NativeListener listener)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return new android.AndroidNativeHandler(listener);
                case RuntimePlatform.IPhonePlayer:
                    return new ios.IOSNativeHandler(listener);
                case RuntimePlatform.WebGLPlayer:
                    return null;
            }
            return null;
        }
    }
}
