/*
 * Navigator that works through two components on the scene's `NavigatorContainer` root object.
 * `NavigatorMonoBehaviour` shows secondary, popup and loader screens; `PrimaryScreenController`
 * swaps primary scenes. It keeps the HUD in step, hiding it and turning notifications off while a
 * loader shows, and setting its status to lobby, in-game or secondary. A primary switch shows the
 * loader and loads assets and the scene. `SetNewPrimary` runs once the scene is loaded, and
 * `RemoveLoader` runs only once the controller's start conditions are met.
 */
using System;
using com.zalrotor.airong.dp;
using com.zalrotor.domain.navigation;
using com.zalrotor.domain.remoting;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.remoting;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.zalrotor.zenmeria.main.main.navigation {
    public class MainNavigatorServices : NavigatorServices {
        public static MainNavigatorServices ME;
        
        private readonly NavigatorMonoBehaviour container;
        private readonly PrimaryScreenController psc;

        public MainNavigatorServices() {
            ME = Singleton.enforce(ME, this);

            var sceneObject = SceneManager.GetActiveScene().GetRootGameObjects();
            // The scene must have a root object named `NavigatorContainer`. Otherwise `Find`
            // returns null and the next line throws.
            var go = Array.Find(sceneObject, item => item.name == "NavigatorContainer");

            this.container = go.AddComponent<NavigatorMonoBehaviour>();
            this.psc = go.AddComponent<PrimaryScreenController>();
        }

        protected override void triggerIntern(Invocation invocation) {
            container.trigger(invocation);

            // Matches only controllers whose direct base type is `SecondaryScreenController`; the
            // HUD is updated only when it exists.
            if (invocation.Screen.screenController.BaseType == typeof(SecondaryScreenController)
                && Hud.ME != null) {
                Hud.ME.MStatus = Hud.HudStatus.SECONDARY;
                if (invocation.disableHud)
                    Hud.ME.Hide();
            }
        }

        protected override void releaseInternSecondary() {
            container.releaseSecondary();

            if (null == Hud.ME)
                return;

            Hud.ME.Show();
            Hud.ME.MStatus = Primary == Screens.LOBBY ? Hud.HudStatus.LOBBY : Hud.HudStatus.IN_GAME;
        }

        protected override void releaseInternPopup() {
            container.releasePopup();
        }

        public override void load(PrimaryScreen primary) {
            // `Primary` changes only when the scene has loaded and the controller calls
            // `SetNewPrimary`. The HUD status follows the target screen at once.
            psc.trigger(primary, Primary, SetNewPrimary);
            if (null != Hud.ME)
                Hud.ME.MStatus = primary == Screens.LOBBY ? Hud.HudStatus.LOBBY : Hud.HudStatus.IN_GAME;
        }

        public override void triggerLoad(LoaderScreen load) {
            // When a loader is already showing, the new loader reuses its controller and the HUD
            // state is left alone.
            if (null != Loader) {
                load.Controller = Loader.Controller;
                return;
            }

            // `Loader` is set first because `triggerLoader` receives it.
            base.Loader = load;
            base.Loader.Controller = container.triggerLoader(Loader);
            if (null != Hud.ME)
                Hud.ME.Hide();
            ZENMERIAHudServices.ME.IsNotifiable = false;
        }

        public override void releaseLoad() {
            // Without a showing loader this does nothing, leaving the HUD and notifications as
            // they are.
            if (null == Loader)
                return;

            container.releaseLoader();
            Loader = null;
            Hud.ME?.Show();
            ZENMERIAHudServices.ME.IsNotifiable = true;
        }

        public override void tryReleaseLoad() {
            // The controller counts calls; `RemoveLoader` runs only on the call that brings the
            // count to 2, after the view has loaded.
            psc.TryInitiatePrimaryScreen(RemoveLoader);
        }

        /// <summary>
        /// Unlike `releaseLoad`, this always shows the HUD and turns notifications back on, even
        /// when no loader is set.
        /// </summary>
        private void RemoveLoader() {
            if (Loader != null)
                container.releaseLoader();
            
            Loader = null;
            Hud.ME?.Show();
            ZENMERIAHudServices.ME.IsNotifiable = true;
        }

        private void SetNewPrimary(PrimaryScreen ps) {
            Primary = ps;
            container.ResetCameras();
            Hud.ME?.SetHudCamera();
        }

        /// <summary>
        /// Clears every overlay, the queued screens and both remote queues, and frees unused assets
        /// before the controller reloads. The controller reloads the lobby, or the common assets if
        /// those never finished loading.
        /// </summary>
        public override void reload() {
            container.releaseAll();
            Secondary = null;
            Popup = null;
            Loader = null;
            popupQueue.Clear();
            secondaryQueue.Clear();
            LoginDataSource.ME.flushQueue();
            EngineDataSource.ME.flushQueue();
            Resources.UnloadUnusedAssets();
            GC.Collect();
            psc.triggerReload(Primary, SetNewPrimary);
            Hud.ME?.Reload();
        }

        // Call when you really want to destroy this container and its screens;
        public void DestroyContainer() {
            // Only the `NavigatorMonoBehaviour` component is destroyed; the `GameObject` and the
            // `PrimaryScreenController` remain.
            UnityEngine.Object.Destroy(container);
            ME = null;
        }
    }
}
