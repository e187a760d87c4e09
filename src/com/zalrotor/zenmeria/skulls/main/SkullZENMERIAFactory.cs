/*
 * This DomainFactory supplies the services for the Skull variant. Navigation, locale and platform
 * calls return existing singletons, while the dumper, problem handler and login data source are
 * created new on each call. The main stats and HUD services calls also replace the matching global
 * ME field, so code that reads ZENMERIAMainStats.ME or ZENMERIAHudServices.ME sees the same object
 * the factory returned.
 */
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.dumper;
using com.zalrotor.domain.domain.i18n;
using com.zalrotor.domain.domain.main;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.platforms;
using com.zalrotor.domain.remoting;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.skulls;
using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.zenmeria.platforms;
using com.zalrotor.zenmeria.skulls.main.navigation;
using com.zalrotor.zenmeria.skulls.stats;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.skulls.main
{
    public class SkullZENMERIAFactory : DomainFactory
    {
        public NavigatorServices createNavigationServices()
        {
            return SkullZENMERIANavigatorServices.ME;
        }

        public Dumper createDumper()
        {
            return new DefaultDumper();
        }

        public LocaleManager createLocaleManager()
        {
            return ZENMERIALocaleManager.ME;
        }

        public MainStats createMainStats()
        {
            // Each call replaces the global instance, so a second call leaves earlier holders with
            // a stale object.
            ZENMERIAMainStats.ME = new SkullZENMERIAMainStats();
            return ZENMERIAMainStats.ME;
        }

        public HudServices createHudServices()
        {
            ZENMERIAHudServices.ME = new ZENMERIASkullHudServices();
            return ZENMERIAHudServices.ME;
        }

        public LoginDataSource createLoginDataSource()
        {
            // The address is built the same way as the engine source: endpointAddress plus
            // "/messagebroker/amf", named by endpointName.
            return new LoginDataSource(Utils.PROPS["endpointName"] as string, Utils.PROPS["endpointAddress"] + "/messagebroker/amf");
        }

        public PlatformCom createPlatformCom()
        {
            return ZENMERIAPlatformCom.ME;
        }

        public DeliverProblemHandler createDeliverProblemHandler()
        {
            return new DeliverProblemHandler();
        }
    }
}
