/*
 * Parses the server's echo JSON into a shared Echo instance with Unity's JsonUtility. It then
 * copies ip and country into Utils.PROPS and sets the logger's remote logging from remoteLog.
 */
using com.zalrotor.airong.utils;
using System;
using com.zalrotor.domain.utils;
using UnityEngine;

namespace com.zalrotor.domain.domain.valdedex
{
  public class Echo
  {
    public static Echo ME { get; private set; }

    public string ip;
    public string translationCode;
    public string groupCode;
    public string startupGameIds;
    public string phoneCountryCode;
    public string country;
    public bool remoteLog;

    public static void read(string json)
    {
      Utils.log(json);

      // Each call replaces ME; JSON keys fill the matching public fields, and missing keys keep
      // their default values.
      ME = JsonUtility.FromJson<Echo>(json);
      ME.load();
      Utils.print(ME);
    }

    private void load()
    {
      Utils.PROPS["ip"] = ip;
      Utils.PROPS["country"] = country;
      com.zalrotor.airong.utils.services.Logger.remoteLog = remoteLog;
    }

    public override string ToString()
    {
      return "Echo[" + ip + "," + phoneCountryCode + "," + country + "]";
    }

    public int countryCode
    {
      // Int32.Parse throws on a null or non-numeric phoneCountryCode; "44" gives 44.
      get { return Int32.Parse(phoneCountryCode); }
    }
  }
}
