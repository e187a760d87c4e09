/*
 * Handles native platform replies by method name. A "showDialog" reply clears dialogOn and reloads
 * on the main thread. A "setHardwareId" reply builds the "hid" and "qid" properties for the
 * current platform, then releases the HARDWARE_ID semaphore that LoadCommonAssets waits on.
 * "showEmailComposer" is accepted with no action, and any other name is logged as an error.
 */
using System;
using UnityEngine;
using com.zalrotor.domain.platforms;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.threads;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.main;

namespace com.zalrotor.zenmeria.platforms
{
  public class ZENMERIAPlatformCom : PlatformCom {
    public static readonly ZENMERIAPlatformCom ME = new ZENMERIAPlatformCom();

    public override void onReply(string methodName, bool success, string answer) {
      if (methodName == "showDialog") {
        MainThread.invoke(() => {
            dialogOn = false;
            Reload.reload();
          }
        );
      } else if (methodName == "setHardwareId") {
        if (Application.platform == RuntimePlatform.Android) {
          string deviceId = "";
          // The telephony device id is read only when the reply reports "granted"; otherwise it
          // stays empty and becomes "0" below.
          if (success && answer == "granted")
            deviceId = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "phone").Call<string>("getDeviceId");

          string macAddress = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "wifi").Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
          string aid = new AndroidJavaObject("android.os.Build").GetStatic<string>("SERIAL");

          // Values that are empty, the text "null" or one of the listed fixed values are set to
          // "0", so the test below treats them as absent.
          if (String.IsNullOrEmpty(deviceId) || deviceId == "null" || deviceId == "000000000000000" || deviceId == "012345678912345") deviceId = "0";
          if (String.IsNullOrEmpty(aid) || aid == "null" || aid == "unknown" || aid == "XD000000" || aid == "XD00000000") aid = "0";
          if (String.IsNullOrEmpty(macAddress) || macAddress == "null" || macAddress == "0123456789ABCDEF") macAddress = "0";

          // Uses deviceId+aid+0 when either id is present, and falls back to 0+0+mac only when
          // both are "0". Example: deviceId "0" and aid "X" give "0+X+0".
          Utils.PROPS["hid"] = Utils.PROPS["qid"] = deviceId != "0" || aid != "0" ? deviceId + "+" + aid + "+" + "0" : "0+0+" + macAddress;
          Utils.print("ANDROID HARDWARE ID INITIATED = " + Utils.PROPS["hid"]);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
          Utils.PROPS["qid"] = SystemInfo.deviceUniqueIdentifier;
          // On iOS the two ids differ: qid is Unity's device identifier and hid is the native
          // answer.
          Utils.PROPS["hid"] = answer;
          Utils.print("qid = " + SystemInfo.deviceUniqueIdentifier + "\nhid = " + answer);
        } else {
          Utils.PROPS["hid"] = Utils.PROPS["qid"] = SystemInfo.deviceUniqueIdentifier;
        }
        // Released on every platform branch, which unblocks LoadCommonAssets.
        ZENMERIAContext.ME.HARDWARE_ID.release();
      } else if (methodName == "showEmailComposer") {
      
      } else {
        Utils.LogError("PlatformCom - method not recognized: " + methodName, false);
      }
    }
  }
}
