/*
 * Sends a country code and phone number to the server's phone.echo endpoint, parses the response
 * into a PhoneFormat and passes it to the caller's callback.
 */
using UnityEngine;
using com.zalrotor.domain.domain.message;
using com.zalrotor.domain.utils;
using com.zalrotor.airong.http;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.threads;

namespace com.zalrotor.domain.domain.valdedex
{
  public class PhoneFormatHelper
  {
    public static readonly PhoneFormatHelper ME = new PhoneFormatHelper();

    private PhoneFormatHelper()
    {

    }

    public delegate void PhoneFormatCallback(PhoneFormat phoneFormat);

    public void retrieve(int countryCode, string phoneNumber, PhoneFormatCallback callback)
    {
      HttpRetriever.retrieve(Utils.PROPS["endpointAddress"] + "/phone.echo?c=" + countryCode + "&p=" + phoneNumber, (error, text) =>
      {
        // On error only a log entry is written; the callback is never called, so callers get no
        // answer at all.
        if (error != null)
        {
          Utils.logError(error);
        }
        else
        {
          callback(PhoneFormat.read(text));
        }
      });
    }
  }
}
