/*
 * Polls the server on a timer to track connectivity and tell the HUD whether the network is on or
 * off. Before the first success it fetches hello.echo with country, platform, locale and language
 * parameters and feeds the JSON to Echo. After that it fetches make.echo and stores the returned
 * text as the ip, together with the network type. A failure shortens the interval to
 * FAIL_INTERVAL; the next success restores SUCESS_INTERVAL. The first success ever also sends the
 * credential hello, and a reload attempt first if a failure came before it.
 */
using Assets.Scripts.Advertisement;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.hudServices;
using com.zalrotor.domain.domain.material;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.remoting;
using com.zalrotor.airong.debug;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.http;

namespace com.zalrotor.domain.domain.valdedex
{
  public class NetworkHealthController
  {
    /// <summary>
    /// Poll interval while connected; FAIL_INTERVAL replaces it after a failure.
    /// </summary>
    private const long SUCESS_INTERVAL = 46000;
    private const long FAIL_INTERVAL = 5000;
    public static readonly NetworkHealthController ME = new NetworkHealthController();

    /// <summary>
    /// Once true it stays true and switches polling to the make.echo endpoint.
    /// </summary>
    public  bool everSucceeded { get; private set; }

    private readonly SimpleTimer timer;
    private bool expectingFail;
    /// <summary>
    /// Keeps at most one request in flight; the response callback clears it.
    /// </summary>
    private bool retrieving;
    /// <summary>
    /// Starts true, so the first success always resets the interval and checks everSucceeded.
    /// </summary>
    private bool waitingForSuccessfulConnection = true;

    private NetworkHealthController()
    {
      // Each timer tick calls retrieve.
      timer = new SimpleTimer(SUCESS_INTERVAL, false, retrieve);
    }

    public void initiate()
    {
      // Validation mode disables polling entirely; retrieve repeats this check.
      if (BaseProfile.ME.validationMode)
        return;

      timer.resume();
      // Polls once right away instead of waiting a full interval.
      retrieve();
    }

    private void fail()
    {
      waitingForSuccessfulConnection = true;

      // Only the first failure in a row changes the interval; the HUD is notified on every
      // failure.
      if (!expectingFail)
      {
        expectingFail = true;
        timer.interval = FAIL_INTERVAL;
      }

      DomainContext.ME.hudServices.notifyNetworkOff();
    }

    private void succeeded()
    {
      // e.g. fail, fail, success: the interval goes to FAIL_INTERVAL on the first failure and back
      // to SUCESS_INTERVAL here.
      if (waitingForSuccessfulConnection)
      {
        waitingForSuccessfulConnection = false;
        timer.interval = SUCESS_INTERVAL;

        if (!everSucceeded)
        {
          everSucceeded = true;

          // expectingFail is still true only if a failure came before this first success.
          if (expectingFail)
            Reload.tryProduce();

          CredentialsServices.ME.hello();
        }
      }

      // Cleared on every success, so the next failure shortens the interval again.
      expectingFail = false;
      DomainContext.ME.hudServices.notifyNetworkOn();
    }

    public void retrieve()
    {
      if (BaseProfile.ME.validationMode)
        return;

      if (retrieving)
        return;

      retrieving = true;

      if (!everSucceeded)
      {
        HttpRetriever.retrieve(Utils.PROPS["endpointAddress"] + "/hello.echo?" + "country=" + LocaleManager.MEE.country + "&platform=" + BaseProfile.ME.platform.id + "&locale=" + LocaleManager.MEE.language().code + "&language=" + LocaleManager.MEE.language().language, (error, text) =>
        {
          // The finally clears retrieving even if Echo.read or succeeded throws, so later ticks
          // can still poll.
          try
          {
            if (error != null)
            {
              Utils.log("FAIL error=" + error + " text=" + text);
              Utils.logError(error);
              fail();
            }
            else
            {
              Utils.log("SUCCESS text=" + text);
              Echo.read(text);
              succeeded();
            }
          }
          finally
          {
            retrieving = false;
          }
        });
      }
      else
      {
        HttpRetriever.retrieve(Utils.PROPS["endpointAddress"] + "/make.echo", (error, text) =>
        {
          if (error != null)
          {
            Utils.log("FAIL error=" + error + " text=" + text);
            Utils.logError(error);
            fail();
          }
          else
          {
            Utils.log("SUCCESS text=" + text);
            Utils.PROPS["nettype"] = NetworkUtils.networkType();
            // The whole response body is stored as the ip.
            Utils.PROPS["ip"] = text;
            succeeded();
          }

          retrieving = false;
        });

      }
    }
  }
}
