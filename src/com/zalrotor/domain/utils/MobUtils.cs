/*
 * Builds a device identifier string and stores it in Utils.PROPS. Off mobile, "hid" and "qid" are
 * both set to empty. On Android both get a value made from the telephony device ID, the Wi-Fi MAC
 * address and Build.SERIAL, read through JNI. On iOS only "qid" is set, to
 * SystemInfo.deviceUniqueIdentifier, and any other mobile platform throws.
 */
using UnityEngine;
using com.zalrotor.airong.utils;
using Stores;

using com.zalrotor.airong.error;

namespace com.zalrotor.domain.utils
{
    public class MobUtils
    {
        public static void SetHardwareId()
        {
            if (!Application.isMobilePlatform)
            {
                Utils.PROPS["hid"] = Utils.PROPS["qid"] = "";
            }
            else {
                if (Application.platform == RuntimePlatform.Android) {
                    AndroidJavaObject objTm = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone");
                    string dId = objTm.Call<string>("getDeviceId");

                    AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                    string macAdd = activity.Call<AndroidJavaObject>("getSystemService", "wifi")
                                            .Call<AndroidJavaObject>("getConnectionInfo")
                                            .Call<string>("getMacAddress");
                    
                    AndroidJavaObject b = new AndroidJavaObject("android.os.Build");

                    string serialNumber = b.GetStatic<string>("SERIAL");
                    // Empty, "null" and the listed literal values count as missing and become "0".
                    if (string.IsNullOrEmpty(dId) || dId == "null" || dId == "000000000000000" || dId == "012345678912345") dId = "0";
                    if (string.IsNullOrEmpty(serialNumber) || serialNumber == "null" || serialNumber == "unknown" || serialNumber == "XD000000" || serialNumber == "XD00000000") serialNumber = "0";
                    if (string.IsNullOrEmpty(macAdd) || macAdd == "null" || macAdd == "0123456789ABCDEF") macAdd = "0";

                    // If both the device ID and the serial are missing, the MAC is used, giving
                    // "0+0+" + mac. Otherwise the result is the device ID and serial with a
                    // trailing "+0", e.g. "X+0+0" when only the serial is missing.
                    Utils.PROPS["hid"] = Utils.PROPS["qid"] = (dId == "0" && serialNumber == "0") ? ("0+0+" + macAdd) : (dId + "+" + serialNumber + "+0");
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Utils.PROPS["qid"] = SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    throw new ZalrotorException("implement me");
                }
            }
        }
    }
}
