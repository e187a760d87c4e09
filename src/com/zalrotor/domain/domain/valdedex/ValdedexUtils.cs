/*
 * Converts between a phone payload of the form countryCode.numbers and its two parts.
 */
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using System;
using UnityEngine;

namespace com.zalrotor.domain.domain.valdedex
{
  public class ValdedexUtils
  {
    public static string phoneToPayload(string countryCode, string numbers)
    {
      // e.g. "44" and "7000" give "44.7000".
      return countryCode + "." + numbers;
    }

    public static void payloadToPhone(string payload, out string countryCode, out string numbers)
    {
      string[] payloadSplit = payload.Split('.');

      // Exactly one dot is required: "44.7000" splits into "44" and "7000", while "447000" or
      // "44.70.00" throws.
      if (payloadSplit.Length != 2)
        throw new ZalrotorException("bad payload " + payload);

      countryCode = payloadSplit[0];
      numbers = payloadSplit[1];
    }
  }
}
