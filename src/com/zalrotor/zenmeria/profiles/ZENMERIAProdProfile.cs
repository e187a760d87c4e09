/*
 * Production profile. The constructor sets the global version tag, and initiate, sealed so
 * subclasses cannot reorder it, runs the base initiation and then writes the login, engine and
 * asset endpoint properties into Utils.PROPS. Subclasses change the asset source by overriding
 * assetsSource, or add properties by overriding loadProps.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.domain.profiles;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.domain.domain.main;

namespace com.zalrotor.zenmeria.profiles
{
  public class ZENMERIAProdProfile : BaseProfile {
    private const int VERSION_TAG = 18;

    /// <summary>
    /// The login endpoint values are written under both the homolog keys and the endpoint keys, so
    /// both sets point at the same server.
    /// </summary>
    private const string ENDPOINT_NAME = "pipavblogin";
    private const string ENDPOINT_IP = "login.bingo-studio.example";
    private const string ENDPOINT_ADDRESS = "https://" + ENDPOINT_IP;

    private const string ENGINE_NAME = "pipavbengine";
    private const string ENGINE_IP = "engine.bingo-studio.example";
    private const string ENGINE_ADDRESS = "https://" + ENGINE_IP;

    /// <summary>
    /// Index meaning as loadProps reads it: 0 is the asset ip, 1 the asset address, 2 the asset
    /// name and 3 whether assets are local.
    /// </summary>
    public static readonly string[] ASSETS_PROD = { "cdn.bingo-studio.example", "https://cdn.bingo-studio.example", "unity", "false" };

    protected virtual string[] assetsSource() {
      return ASSETS_PROD;
    }

    public ZENMERIAProdProfile(Platform platform) : base(true, false, platform) {
      VersionTag.VERSION = VERSION_TAG;
    }

    protected virtual void loadProps() {
      Utils.PROPS["homologName"] = ENDPOINT_NAME;
      Utils.PROPS["homologAddress"] = ENDPOINT_ADDRESS;
      Utils.PROPS["homologIp"] = ENDPOINT_IP;
      Utils.PROPS["endpointName"] = ENDPOINT_NAME;
      Utils.PROPS["endpointAddress"] = ENDPOINT_ADDRESS;
      Utils.PROPS["endpointIp"] = ENDPOINT_IP;
      Utils.PROPS["engineName"] = ENGINE_NAME;
      Utils.PROPS["engineAddress"] = ENGINE_ADDRESS;
      Utils.PROPS["engineIp"] = ENGINE_IP;

      Utils.PROPS["assetName"] = assetsSource()[2];
      Utils.PROPS["isAssetLocal"] = assetsSource()[3];
      Utils.PROPS["assetIp"] = assetsSource()[0];
      Utils.PROPS["assetAddress"] = assetsSource()[1];
    }

    public override sealed void initiate() {
      base.initiate();
      loadProps();
    }
  }
}
