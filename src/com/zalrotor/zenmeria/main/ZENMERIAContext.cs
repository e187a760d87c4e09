/*
 * Application-wide startup sequence held in the singleton ME. initiate prepares the profile and
 * the hardware id. It then runs domain, remoting, network-health and engine data source setup
 * inside the callback given to the HARDWARE_ID semaphore.
 */
using com.zalrotor.airong;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.remoting;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.platforms;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.domain.domain.services;
using com.zalrotor.zenmeria.remoting;
using com.zalrotor.airong.analytics;
using com.zalrotor.zenmeria.domain.bundles;
using com.zalrotor.zenmeria.manifests;
using com.zalrotor.airong.asset;

namespace com.zalrotor.zenmeria.main {
    public sealed class ZENMERIAContext {
        public readonly Semaphore HUD_SEMAPHORE = new Semaphore("HUD_SEMAPHORE");
        public readonly Semaphore HARDWARE_ID = new Semaphore("HARDWARE_ID");
        public readonly Semaphore COMMONASSETS_LOADED_SEMAPHORE = new Semaphore("COMMONASSETS_LOADED_SEMAPHORE");

        public static readonly ZENMERIAContext ME = new ZENMERIAContext();

        ZENMERIAContext() { }

        public void initiate(DomainFactory factory = null) {
            // Despite the default value, a null factory throws.
            if (factory == null)
                throw new ZalrotorException();

            Profile.ME.initiate();

                ZENMERIAPlatformCom.ME.setHardwareId();

          // When this callback runs is decided by the semaphore, so callers should not assume
          // setup is done when initiate returns.
          HARDWARE_ID.acquire(() => {

               DomainContext.ME.initiate(factory);

                // Remote class registration comes before both command sets are initialised.
                ZENMERIARemoteClassRegistry.Register();
                RemoteCommands.ME.Init();
                ZENMERIARemoteCommands.ME.Init();

                startDictio();

                NetworkHealthController.ME.initiate();

                // The engine name and address come from Utils.PROPS, and the address is extended
                // with a fixed path.
                EngineDataSource.ME = new EngineDataSource(Utils.PROPS["engineName"] as string, Utils.PROPS["engineAddress"] + "/messagebroker/amf");
            });
        }

        public void startDictio() {
        }
    }
}
