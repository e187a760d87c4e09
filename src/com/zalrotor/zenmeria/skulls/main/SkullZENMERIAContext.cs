/*
 * The process-wide SkullZENMERIAContext.ME runs startup in a fixed order. First come the profile
 * and hardware id, then the domain context built from the given factory, then remote class and
 * command registration, then network health monitoring. Last, it creates the engine data source
 * from the loaded properties. The constructor is private, so ME is the only instance, and it also
 * owns a HUD semaphore for shared use.
 */
using UnityEngine;

using com.zalrotor.airong.error;
using com.zalrotor.airong.net.registry;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.settings;
using com.zalrotor.airong.utils.services;
using com.zalrotor.airong.utils.serializer;
using com.zalrotor.domain.domain.platforms;
using com.zalrotor.zenmeria.utils.settings;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.log;
using com.zalrotor.domain.domain.dumper;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.remoting;

using com.zalrotor.zenmeria.main;
using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.zenmeria.assets;
using com.zalrotor.zenmeria.encode;
using com.zalrotor.zenmeria.net.registry;
using com.zalrotor.zenmeria.stats;
using com.zalrotor.zenmeria.profiles;
using com.zalrotor.zenmeria.audio;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.remoting;
using com.zalrotor.zenmeria.domain;
using com.zalrotor.zenmeria.domain.remoting;
using com.zalrotor.zenmeria.social;
using com.zalrotor.airong.ui.ucss;
using Ucss;
using com.zalrotor.zenmeria.ui.panels;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.zenmeria.skulls.stats;
using com.zalrotor.zenmeria.platforms;

namespace com.zalrotor.zenmeria.skulls.main
{
    public class SkullZENMERIAContext
    {
        public static SkullZENMERIAContext ME = new SkullZENMERIAContext();
        public readonly Semaphore HUD_SEMAPHORE = new Semaphore("HUD_SEMAPHORE");

        private SkullZENMERIAContext()
        {
        }

        public void initiate(DomainFactory factory = null)
        {
            // The parameter has a default of null, but calling without a factory throws before any
            // startup step runs.
            if (factory == null) throw new ZalrotorException(null);

            // The profile and hardware id come first because later steps, such as the data source
            // at the end, read values from Utils.PROPS.
            Profile.ME.initiate();
            ZENMERIAPlatformCom.ME.setHardwareId();

            // The factory passed in supplies the domain services; SkullZENMERIAFactory is one such
            // factory.
            DomainContext.ME.initiate(factory);

            ZENMERIARemoteClassRegistry.Register();
            RemoteCommands.ME.Init();
            ZENMERIARemoteCommands.ME.Init();
            
            startDictio();
            NetworkHealthController.ME.initiate();

            // The endpoint is engineAddress with "/messagebroker/amf" appended, so an address A
            // gives "A/messagebroker/amf". Both engineName and engineAddress must be present in
            // Utils.PROPS by this point.
            EngineDataSource.ME = new EngineDataSource(Utils.PROPS["engineName"] as string, Utils.PROPS["engineAddress"] + "/messagebroker/amf");  
        }

        public void startDictio()
        {
            
        }
    }
}
