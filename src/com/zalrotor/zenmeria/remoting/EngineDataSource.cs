/*
 * Remote data source for the engine endpoint. Once constructed, it subscribes to the pinger and
 * sends an engine ping on each tick, but only after the credentials report the user as welcomed.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.domain.remoting;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.zenmeria.domain;

namespace com.zalrotor.zenmeria.remoting
{
  public class EngineDataSource : RemoteDataSource {
    public static EngineDataSource ME;
    
    public EngineDataSource(string endpointName, string endpointAddress) : base(endpointName, endpointAddress) {
      Singleton.enforce(ME, this);
      Pinger.ME.PING += pingHandler;
    }

    private void pingHandler(int pings) {
      if (CredentialsServices.ME.welcomed)
        Send(new EnginePing(true));
    }
  }
}
