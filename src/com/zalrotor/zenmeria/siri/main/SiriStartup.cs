/*
 * Unity coroutine that boots the Siri game when this component starts. It sets up logging,
 * main-thread tracking, sound, navigation and a player with a US English locale. It then creates a
 * SkullZenmeriaMain configured for SiriView and SiriEngine and waits for Unity's cache to be
 * ready. After that it clears the cache, creates the Hud and starts loading the common and Siri
 * asset bundles, which report back through skullZenmeriaMain callbacks.
 */
using System.Collections;
using com.zalrotor.airong.threads;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.controllers;
using com.zalrotor.domain.domain.main;
using com.zalrotor.zenmeria.components.hud;
using com.zalrotor.zenmeria.controllers;
using com.zalrotor.zenmeria.domain.navigation;
using com.zalrotor.zenmeria.skulls.main;
using com.zalrotor.zenmeria.skulls.main.navigation;
using com.zalrotor.zenmeria.siri.controllers;
using com.zalrotor.zenmeria.siri.engine;
using com.zalrotor.zenmeria.utils;
using UnityEngine;

namespace com.zalrotor.zenmeria.siri.main
{
    public class SiriStartup : MonoBehaviour
    {

        private SkullZenmeriaMain skullZenmeriaMain;

        private SiriGameEngine engine { get; } = SiriGameEngine.ME;

        private IEnumerator Start()
        {
            Utils.log("SIRI STARTUP");
            Utils.init(new ZENMERIAUserDumper());

            ZalrotorInfo.ME.Initiate();
            MainThread.initiate();
            MainThread.setMainThread();

            SoundController.ME.Initiate();
            
            SkullZENMERIAContext.ME.initiate(new SkullZENMERIAFactory());
            SkullZENMERIANavigatorServices.ME.SetPrimaryScreen(Screens.SIRI);
            
            PlayerInfo.ME = new PlayerInfo
            {
                translationLocale = com.zalrotor.domain.domain.i18n.Locale.EN_US
            };
            
            // Created on a new GameObject and fully configured before any asset loading starts, so
            // the completion callbacks passed below act on a set-up instance.
            skullZenmeriaMain = new GameObject("ZENMERIAMain").AddComponent<SkullZenmeriaMain>();
            skullZenmeriaMain.currentGameType = typeof(SiriView);
            skullZenmeriaMain.overridePreWelcome = false;
            skullZenmeriaMain.gameEngine = SiriEngine.ME;
            
            while (!Caching.ready) yield return new WaitForEndOfFrame();
            // Runs only after the loop above has yielded frames until Caching.ready is true, and
            // clears cached bundles before any new loads begin.
            Caching.CleanCache();
            Hud.ME = CheckHudForStartup();
            Hud.ME.SetGameStartup();
            
            CommonAssetController.ME.Initiate(null);
            CommonAssetController.ME.LoadAssets(new []
            {
                "commonspriteassets",
                "commongenericassets",
                "commonsoundassets",
                "commonfontassets"
            }, skullZenmeriaMain.CommonAssetsLoaded);
            
            SiriAssetController.ME.Initiate(null);
            SiriAssetController.ME.LoadAssets(new []
            {
                "sirispriteassets",
                "sirigenericassets",
                "sirisoundassets",
                "sirilocutionassets"
            }, skullZenmeriaMain.GameAssetsLoaded);
            
        }
        
        /// <summary>
        /// Always builds a new Hud, which is stored in Hud.ME before SetGameStartup is called on
        /// it.
        /// </summary>
        private Hud CheckHudForStartup()
        {
            return new Hud();
        }
        
    }
}
