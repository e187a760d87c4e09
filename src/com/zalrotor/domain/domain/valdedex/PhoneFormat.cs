/*
 * Result of a server phone check, parsed from JSON with JsonUtility: the number text and a status
 * string. The constants list the status values this code defines.
 */
using UnityEngine;
using com.zalrotor.domain.domain.message;
using com.zalrotor.domain.utils;
using com.zalrotor.airong.http;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.domain.valdedex
{
  public class PhoneFormat
  {
    public const string INVALID_CHARACTER = "INVALID_CHARACTER";
    public const string TOO_SHORT = "TOO_SHORT";
    public const string TOO_LONG = "TOO_LONG";
    public const string INVALID_COUNTRY_CODE = "INVALID_COUNTRY_CODE";
    public const string IS_POSSIBLE = "IS_POSSIBLE";
    public const string NOT_MOBILE = "NOT_MOBILE";

    public string text;
    public string status;

    public override string ToString()
    {
      return "PhoneFormat[" + status + "," + text + "]";
    }

    public static PhoneFormat read(string json)
    {
      // status stays a plain string, so a value outside the constants passes through unchanged.
      return JsonUtility.FromJson<PhoneFormat>(json);
    }
  }
}
