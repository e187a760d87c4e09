/*
 * Connects the lobby and the three game screens to their engine singletons, then starts the shared
 * context and engine. `MainContext` is a single instance. Its `initiate` assigns the engines first
 * and then hands a `MainFactory` to `ZENMERIAContext.initiate` before `ZENMERIAEngine` starts.
 * `MainFactory` hands back existing singletons for locale, stats, HUD, platform and problem
 * handling. It builds new objects for navigation, the dumper and the login data source.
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
using com.zalrotor.zenmeria.bat.main;
using com.zalrotor.zenmeria.lobby.main;
using com.zalrotor.zenmeria.monkey.main;
using com.zalrotor.zenmeria.siri.main;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.main.i18n;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.main.main.navigation;
using com.zalrotor.zenmeria.platforms;
using com.zalrotor.zenmeria.remoting;
using com.zalrotor.zenmeria.stats;

namespace com.zalrotor.zenmeria.main.main {
    public class MainContext {
        public static MainContext ME = new MainContext();

        private MainContext() {
        }
        /// <summary>
        /// Engines must be set before any screen loads, because
        /// `PrimaryScreenController.triggerIntern` casts `Screen.Engine` to `Engine` and calls
        /// `initiate` on it.
        /// </summary>
        public void initiate() {
            Screens.LOBBY.Engine = LobbyEngine.ME;
            Screens.SIRI.Engine = SiriEngine.ME;
            Screens.MONKEY.Engine = MonkeyEngine.ME;
            Screens.BAT.Engine = BatEngine.ME;

            ZENMERIAContext.ME.initiate(new MainFactory());
            ZENMERIAEngine.ME.initiate();
        }
    }

    public class MainFactory : DomainFactory {
        public NavigatorServices createNavigationServices() {
            // Each call builds a new navigator, whose constructor adds two components to the
            // scene's `NavigatorContainer` root object.
            return new MainNavigatorServices();
        }

        public Dumper createDumper() {
            return new DefaultDumper();
        }

        public LocaleManager createLocaleManager() {
            return ZENMERIALocaleManager.ME;
        }

        public MainStats createMainStats() {
            return ZENMERIAMainStats.ME;
        }

        public HudServices createHudServices() {
            return ZENMERIAHudServices.ME;
        }

        public LoginDataSource createLoginDataSource() {
            // The `as` cast gives null when the property is not a string.
            string endpointName = Utils.PROPS["endpointName"] as string;
            // The address is the configured base value with the `/messagebroker/amf` path
            // appended.
            string endpointAddress = Utils.PROPS["endpointAddress"] + "/messagebroker/amf";

            return new LoginDataSource(endpointName, endpointAddress);
        }

        public PlatformCom createPlatformCom() {
            return ZENMERIAPlatformCom.ME;
        }

        public DeliverProblemHandler createDeliverProblemHandler() {
            return ZENMERIADeliverProblemHandler.ME;
        }
    }
}
