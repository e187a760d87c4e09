/*
 * Relays push-notification state between the platform layer and the server. initiate asks
 * PlatformCom.MEE to register for notifications until a token is known. onTokenReceived takes the
 * registration result: on success, notifyToken stores the token and sends it to the server as a
 * PushTokenNotification. onMessageReceived pulls the body, flag and deeplink out of an incoming
 * Firebase message and reports it as read with a PushNotificationRead, which carries the stored
 * token. The serializable PushItems, Notification, Data and Aps classes model a push payload, with
 * emptiness checks and log-friendly ToString output.
 */
using Assets.Scripts.Advertisement;
using com.zalrotor.domain.profiles;
using com.zalrotor.airong.utils;
using System;
using com.zalrotor.domain.platforms;
using com.zalrotor.airong.error;
using com.zalrotor.domain.remoting;
using Firebase.Messaging;

namespace com.zalrotor.domain.domain.push
{
  public class PushController
  {
    /// <summary>
    /// Single shared instance; the private constructor keeps any other instance from being created.
    /// </summary>
    public static readonly PushController ME = new PushController();

    /// <summary>
    /// Becomes true only when a token arrives, not when registration starts, so each initiate call
    /// before then asks the platform to register again.
    /// </summary>
    private bool initiated;
    private string token;

    private PushController()
    {

    }

    public void initiate()
    {
      if (initiated)
        return;

      PlatformCom.MEE.registerNotification();
    }

    public void notifyToken(string token)
    {
      // Setting this here is what makes later initiate calls return early.
      initiated = true;
      this.token = token;
      LoginDataSource.ME.Send(new PushTokenNotification(token));
    }

    public void notifyNotificationRead(string flag, string message)
    {
      // Reporting a read notification before any token has been received throws instead of sending
      // a request without a token.
      if (token == null)
        throw new ZalrotorException("token not set");

      LoginDataSource.ME.Send(new PushNotificationRead(token, flag, message));
    }

    /// <summary>
    /// On failure only an error is logged; the token stays unset, so notifyNotificationRead keeps
    /// throwing until a later successful callback.
    /// </summary>
    public void onTokenReceived(bool success, string token)
    {
      if (success)
      {
        notifyToken(token);
      }
      else
        Utils.LogError("register notification failed due timeout");
    }

    public void onMessageReceived(FirebaseMessage remoteNotification)
    {
      // The null-conditional chain yields an empty string when the message, its notification or
      // its body is null or empty; for example, a null Notification gives "".
      string notificationBody = remoteNotification?.Notification?.Body?.Length > 0 ? remoteNotification.Notification.Body : "";
      string flag = "", deeplink = "";
      // A null Data makes the lifted comparison false, so a missing map and an empty one both take
      // the empty-payload branch.
      if (remoteNotification?.Data?.Count > 0)
      {
        var data = remoteNotification.Data;

        if (data.ContainsKey("flag"))
          flag = data["flag"];

        if (data.ContainsKey("deeplink"))
          deeplink = data["deeplink"];
      }
      else
      {
        Utils.log("EMPTY PAYLOAD PUSH");
      }

      Utils.log("flag=" + flag + " message=" + notificationBody + " deeplink=" + deeplink);
      // Called even for an empty payload, with empty flag and message; it throws if no token has
      // been stored yet.
      notifyNotificationRead(flag, notificationBody);
    }
  }

  public class PushNotificationRead : RequestDto
  {
    private readonly string token;
    private readonly string flag;
    private readonly string message;

    public override string ToString()
    {
      return "PushNotificationRead[" + flag + "," + message + "," + token + "]";
    }

    public PushNotificationRead(string token = null, string flag = null, string message = null)
    {
      this.token = token;
      this.flag = flag;
      this.message = message;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      // Token, flag and message are written in that order; the reading side must use the same
      // order.
      output.WriteBatch(token, flag, message);
    }
  }

  public class PushTokenNotification : RequestDto
  {
    private readonly string token;

    public override string ToString()
    {
      return "PushTokenNotification[" + token + "]";
    }

    public PushTokenNotification(string token = null)
    {
      this.token = token;
    }

    public override void WriteExternal(AMF.IDataOutput output)
    {
      // The token is the only value on the wire.
      output.WriteObject(token);
    }
  }

  [Serializable]
  public class PushItems
  {
    public string to;
    public Notification notification;
    public Data data;
    public Aps aps;
    public string flag;
    public string deeplink;

    public bool isEmpty
    {
      // Requires notification, data and aps to be non-null, because each nested isEmpty is read
      // directly; the object is empty only when every part is empty.
      get { return String.IsNullOrEmpty(to) && notification.isEmpty && data.isEmpty && aps.isEmpty && String.IsNullOrEmpty(flag) && String.IsNullOrEmpty(deeplink); }
    }

    public override string ToString()
    {
      return "to [" + to + "] notification [" + notification + "] data [" + data + "] aps [" + aps + "] flag [" + flag + "]" + "deeplink[" + deeplink + "]";
    }
  }

  [Serializable]
  public class Notification
  {
    public string body;
    public string title;
    public string icon;

    public bool isEmpty
    {
      get { return String.IsNullOrEmpty(body) && String.IsNullOrEmpty(title) && String.IsNullOrEmpty(icon); }
    }

    public override string ToString()
    {
      return "body [" + body + "] title [" + title + "] icon [" + icon + "]";
    }
  }

  [Serializable]
  public class Data
  {
    public string aTitle;
    public string alert;
    public string flag;
    public string deeplink;
    public string sound;

    public bool isEmpty
    {
      get { return String.IsNullOrEmpty(aTitle) && String.IsNullOrEmpty(alert) && String.IsNullOrEmpty(flag) && String.IsNullOrEmpty(deeplink) && String.IsNullOrEmpty(sound); }
    }

    public override string ToString()
    {
      return "aTitle [" + aTitle + "] alert [" + alert + "] flag [" + flag + "]" + "deeplink [" + deeplink + "]" + "sound [" + sound + "]";
    }
  }

  [Serializable]
  public class Aps
  {
    public string alert;
    public int badge;
    public string sound;

    public bool isEmpty
    {
      // badge is left out, so an Aps that holds only a badge count still counts as empty.
      get { return String.IsNullOrEmpty(alert) && String.IsNullOrEmpty(sound); }
    }

    public override string ToString()
    {
      return "alert [" + alert + "] badge [" + badge + "] sound [" + sound + "]";
    }
  }
}
